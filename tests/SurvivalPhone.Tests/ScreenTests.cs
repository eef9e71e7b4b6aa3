/*
 * Exercises the phone version through the cocos director. Each test pushes a scene, runs frames,
 * sends touches or the back key to the current layer, and pops whatever it leaves on the stack.
 * The player sprite, enemy list and playing flag are read by reflection. Config.sharedConfig and
 * GameConfig.bin carry the records.
 */
using System.Collections.Generic;
using System.Linq;
using Survival;
using Survival.classes;
using Survival.cocos;
using Xunit;

namespace SurvivalPhone.Tests
{
    [Collection("Game")]
    public class ScreenTests : GameTest
    {
        public ScreenTests(GameFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Counts the cells equal to 1, or only those at even indices when evenOnly is set. For {
        /// 1, 1, 0, 1 } that is 3, or 1 with evenOnly.
        /// </summary>
        static int Ones(byte[] map, bool evenOnly)
        {
            return Enumerable.Range(0, map.Length).Count(i => map[i] == 1 && (!evenOnly || i % 2 == 0));
        }

        [Fact]
        public void TheMenuSpellsItsWordsOnScreenAndStartOpensTheGame()
        {
            CCDirector.sharedDirector.pushScene(MainMenu.Scene);
            MainMenu menu = (MainMenu)Layer;
            // After 215 frames, the title map contributes every 1 and the three button maps only
            // their even cells. Every enemy stays 2.8 units inside the 480-wide screen, and the
            // Start word's enemies sit between y 320 and 448.
            Frames(7 * 30 + 5);

            Enemy[] enemies = menu.Children.OfType<Enemy>().ToArray();
            Assert.Equal(Ones(TextMap.SurvivalMap, false) + Ones(TextMap.StartMap, true) + Ones(TextMap.HighScoresMap, true) + Ones(TextMap.HelpMap, true), enemies.Length);
            Assert.All(enemies, e => Assert.InRange(e.X, 2.8f, 480 - 2.8f));
            Assert.Equal(Ones(TextMap.StartMap, true), enemies.Count(e => e.Y >= 320 && e.Y < 448));

            // A touch inside the Start band opens the PlayGround, and both scenes are then popped.
            menu.TouchBegan(Touch(240, 380));
            Frames(3);
            Assert.IsType<PlayGround>(Layer);
            CCDirector.sharedDirector.popScene();
            CCDirector.sharedDirector.popScene();
        }

        [Fact]
        public void ThePlayerFollowsTheDragInsideTheMarginsAndWavesGrow()
        {
            CCDirector.sharedDirector.pushScene(PlayGround.Scene);
            PlayGround playGround = (PlayGround)Layer;
            CCSprite me = Field<CCSprite>(playGround, "me");
            LinkedList<Enemy> enemies = Field<LinkedList<Enemy>>(playGround, "enemies");
            Assert.Equal(80, enemies.Count);

            // The sprite follows the drag but is held 16 units from the edges, so a move far
            // off-screen stops it at (16, 16).
            playGround.TouchBegan(Touch(100, 100));
            playGround.TouchMoved(Touch(130, 90));
            Assert.Equal(270, me.GetPosition().X);
            Assert.Equal(390, me.GetPosition().Y);
            playGround.TouchMoved(Touch(-1000, -1000));
            Assert.Equal(16, me.GetPosition().X);
            Assert.Equal(16, me.GetPosition().Y);
            // After a new drag, 90 frames run; the round is still going and the enemy count has
            // grown from 80 to 100.
            playGround.TouchBegan(Touch(0, 0));
            playGround.TouchMoved(Touch(224, 384));

            Frames(90);
            Assert.True(Field<bool>(playGround, "isPlaying"));
            Assert.Equal(100, enemies.Count);
            CCDirector.sharedDirector.popScene();
        }

        /// <summary>
        /// Ends a run by placing a new enemy on the player's sprite and running one frame so the
        /// hit is seen.
        /// </summary>
        static void EndRun(PlayGround playGround)
        {
            Enemy enemy = Enemy.EnemyWithFile("enemy");
            CCSprite me = Field<CCSprite>(playGround, "me");
            enemy.SetPosition(me.GetPosition().X, me.GetPosition().Y);
            Field<LinkedList<Enemy>>(playGround, "enemies").AddLast(enemy);
            Frames(1);
        }

        [Fact]
        public void AHitEndsTheRunSavesTheRecordAndTheMenuBoxesRetryOrGoBack()
        {
            CCScene menuScene = MainMenu.Scene;
            CCDirector.sharedDirector.pushScene(menuScene);
            CCDirector.sharedDirector.pushScene(PlayGround.Scene);
            PlayGround playGround = (PlayGround)Layer;
            Frames(30);
            int saved = Config.sharedConfig.records.Count(r => r > 0);

            EndRun(playGround);

            Assert.False(Field<bool>(playGround, "isPlaying"));
            Assert.Equal(saved + 1, Config.sharedConfig.records.Count(r => r > 0));
            Assert.Contains(Config.sharedConfig.defaultPlayer, Config.sharedConfig.recordNames);
            // A fresh Config loads the same records and names, which shows they were written out
            // and not only kept in memory.
            Config reloaded = new Config();
            Assert.Equal(Config.sharedConfig.records, reloaded.records);
            Assert.Equal(Config.sharedConfig.recordNames, reloaded.recordNames);

            // A touch at y 620 leaves the finished round in place. A touch at y 500 starts a new
            // round, and after that round ends, a touch at y 700 returns to the menu scene.
            playGround.TouchBegan(Touch(100, 620));
            Assert.Same(playGround, Layer);
            playGround.TouchBegan(Touch(100, 500));
            Assert.NotSame(playGround, Layer);

            EndRun((PlayGround)Layer);
            Layer.TouchBegan(Touch(100, 700));
            Assert.Same(menuScene, Scene);
            CCDirector.sharedDirector.popScene();
        }

        [Fact]
        public void HighScoresListTwentyRecordsAndHelpAndBackReturn()
        {
            CCScene menuScene = MainMenu.Scene;
            CCDirector.sharedDirector.pushScene(menuScene);
            CCDirector.sharedDirector.pushScene(HighScores.Scene);
            // The first label is skipped. Each of the 20 lines is 40 characters long, and the last
            // ends with records[19] / 100 and " Sec", so 1234 prints as 12.34 Sec.
            CCLabelTTF[] lines = Layer.Children.OfType<CCLabelTTF>().Skip(1).ToArray();
            Assert.Equal(20, lines.Length);
            Assert.All(lines, l => Assert.Equal(40, l.text.Length));
            Assert.EndsWith(Config.sharedConfig.records[19] / 100f + " Sec", lines[19].text);
            Layer.BackKeyPress();
            Assert.Same(menuScene, Scene);

            CCDirector.sharedDirector.pushScene(Help.Scene);
            Layer.TouchBegan(Touch(10, 10));
            Assert.Same(menuScene, Scene);

            CCDirector.sharedDirector.pushScene(PlayGround.Scene);
            Layer.BackKeyPress();
            Assert.Same(menuScene, Scene);

            bool exited = false;
            CCDirector.GameExit exit = CCDirector.sharedDirector.gameExit;
            // gameExit is restored before the assert, so a failure cannot leave it replaced.
            CCDirector.sharedDirector.gameExit = () => exited = true;
            Layer.BackKeyPress();
            CCDirector.sharedDirector.gameExit = exit;
            Assert.True(exited);
            CCDirector.sharedDirector.popScene();
        }

        [Fact]
        public void RecordsStaySortedAndTheLowestFallsOff()
        {
            // Deleting the file makes Config start empty. AddRecord keeps records in descending
            // order and refuses 0, and unused slots stay at 0 with the name None.
            System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("GameConfig.bin");
            Config config = new Config();
            Assert.True(config.AddRecord(70000, "FIRST"));
            Assert.True(config.AddRecord(300, "SECOND"));
            Assert.True(config.AddRecord(90000, "TOP"));
            Assert.Equal(new[] { 90000, 70000, 300, 0 }, config.records.Take(4));
            Assert.False(config.AddRecord(0, "NONE"));

            Config reloaded = new Config();
            Assert.Equal(config.records, reloaded.records);
            Assert.Equal(new[] { "TOP", "FIRST", "SECOND", "None" }, reloaded.recordNames.Take(4));
        }
    }
}
