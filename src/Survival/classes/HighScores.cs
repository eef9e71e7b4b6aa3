/*
 * Builds a scene that lists every high-score entry from the shared Config as text rows under a
 * title, and returns to the previous scene on the back key.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using Survival.cocos;

namespace Survival.classes
{
    class HighScores : CCLayer
    {
        public static CCScene Scene
        {
            get
            {
                var Layer = new HighScores();
                Layer.init();               
                return (new CCScene(Layer));
            }
        }

        public void init()
        {
            var window = CCDirector.sharedDirector.WinSize;

			CCLabelTTF TitleLabel = CCLabelTTF.labelWithString("High Scores", "SeogoBig", Color.White);
            TitleLabel.SetPosition(window.x * 0.5f, window.y * 0.05f);

            AddChild(TitleLabel);

            for (int i = 0; i < Config.sharedConfig.nRecord; i++)
            {
                string text = (i + 1).ToString();
                // The shorter gap after two-digit ranks keeps the names lined up.
                text += (i >= 9 ? ".   " : ".    ") 
                    + Config.sharedConfig.recordNames[i];

                // Scores are stored in hundredths of a second, so 1234 shows as "12.34 Sec".
                string record = (Config.sharedConfig.records[i] / 100f).ToString() + " Sec";

                // Dots pad the row to 40 minus the score's length, so a 9-character score pads to
                // 31 and the row ends at 40.
                text = text.PadRight(40 - record.Length, '.');
                text = text + record;

                CCLabelTTF label = CCLabelTTF.labelWithString(text, "SeogoSmall", Color.White);
                // Rows start at 15% of the window height and move by 4% per rank.
                label.SetPosition(window.x * 0.5f, window.y * 0.15f + window.y * 0.04f * i);

                AddChild(label);
            }
        }

        public override void BackKeyPress()
        {
            CCDirector.sharedDirector.popScene();
        }

        public override bool TouchBegan(TouchCollection locations)
        {
            return false;
        }
    }

}
