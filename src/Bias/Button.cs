/*
 * Draws a clickable button with a label and holds the command string tied to it. The constructor
 * passes everything to init, which also resets the visible, enabled and mouse flags, so init can
 * reuse an existing button. draw reads mouseOver and mouseDown to shade the button face.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public class Button: Control
    {
        public string text;
        public string command;

        public Button(string text, string command, Vector2 position, float width, float height)
            : base(position, "Button")
        {
            init(text, command, position, width, height);
        }

        public void init(string text, string command, Vector2 position, float width, float height)
        {
            this.text = text;
            this.command = command;
            this.position = position;
            this.width = width;
            this.height = height;
            visible = true;
            enabled = true;
            mouseOver = false;
            mouseDown = false;
            prevMouseDown = false;
        }

        public override void draw()
        {
            if (visible == true)
            {
                Color boxCol = Color.LightGray;
                Color lineCol = Color.Black;
                Color textCol = Color.White;

                // A disabled button draws its text in the same grey as the box, so the label
                // blends into it.
                if (enabled == false)
                {
                    boxCol = Color.FromNonPremultiplied(128, 128, 128, 255);
                    textCol = boxCol;
                }
                DrawUtil.drawRectangle(position, width, height, boxCol, 1.0f);

                // The face is drawn as a line through the vertical middle, height minus 2 thick
                // and inset by 1 on each side, leaving a one-pixel rim of the box colour.
                // mouseDown is checked after mouseOver, so pressing overrides the hover colours.
                if (enabled == true)
                {
                    if (mouseOver == true)
                    {
                        boxCol = Color.White;
                        lineCol = Color.FromNonPremultiplied(32, 32, 32, 255);
                    }
                    if (mouseDown == true)
                    {
                        boxCol = Color.LightGray;
                        lineCol = Color.FromNonPremultiplied(64, 64, 64, 255);
                    }

                    DrawUtil.drawExactLine(new Vector2(position.X + 1, position.Y + height / 2), new Vector2(position.X + width - 1, position.Y + height / 2), lineCol, height - 2);
                }
                DrawUtil.drawCentredText(text, new Vector2(position.X + width / 2, position.Y + height / 2), textCol, Bias.font14);
            }
        }
    }
}
