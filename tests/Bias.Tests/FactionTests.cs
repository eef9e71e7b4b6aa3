/*
 * Exercises the faction rules through the one shared game, as a player would: each test picks a
 * faction with Choose, issues a command, clicks a map tile, then checks the team, map, resources
 * and messages held in the game's static fields. Every test sees the state earlier tests left, so
 * most start with a fresh team at full power. Tests that mark resources taken or empty the object
 * list restore them afterwards. Clicks land on tiles from FindTile, so each click lands well
 * inside ground of the wanted faction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Xunit;

namespace Bias.Tests
{
    /// <summary>
    /// The Game collection gives every test here the same GameFixture game, and xUnit runs the
    /// tests of one collection one at a time, which the shared statics need.
    /// </summary>
    [Collection("Game")]
    public class FactionTests : GameTest
    {
        public FactionTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void StartPlacesAnimalsAndMinesAndAFactionButtonStartsTheGame()
        {
            // The fixture's first frame has already placed the 50 animals and 50 mines.
            Assert.Equal(50, global::Bias.Bias.objectManager.objects.OfType<Animal>().Count());
            Assert.Equal(50, global::Bias.Bias.objectManager.objects.OfType<Mine>().Count());

            // Choosing a faction must unpause the game, hide all three faction buttons, leave
            // expand influence disabled and add the faction's command buttons, such as tree.
            Choose(TeamType.Nature);

            Assert.False(global::Bias.Bias.paused);
            Assert.False(global::Bias.Bias.natureButton.visible || global::Bias.Bias.nomadButton.visible || global::Bias.Bias.industryButton.visible);
            Assert.False(game.btnInfluence.enabled);
            Assert.Contains(global::Bias.Bias.controls, c => c is Button b && b.command == "tree");
        }

        [Fact]
        public void PlacingATreeCostsPowerAndTurnsNearbyGreenToForest()
        {
            Choose(TeamType.Nature);
            Command("tree");
            // A nature tile that is plain green or forest, with its four neighbours also on nature
            // ground.
            int tile = FindTile(Map.Influence.Nature, c => c == Color.Green || c == Map.forest.colour);
            int trees = MapManager.woodResource.resources.Count;

            ClickTile(tile);

            Assert.Equal(trees + 1, MapManager.woodResource.resources.Count);
            Assert.Equal(Team.maxPower - Team.placeTreeCost, global::Bias.Bias.team.power);
            // The tile to the right started green or forest; not green afterwards means the new
            // tree's forest reached it.
            Assert.NotEqual(Color.Green, global::Bias.Bias.map.tiles[tile + 1]);
        }

        [Fact]
        public void ATreeAtTheMapsTopEdgeSpreadsForestOnlyWithinTwoTiles()
        {
            Choose(TeamType.Nature);
            Command("tree");
            Map map = global::Bias.Bias.map;
            // The click is on row 0 at the middle column, so the tree stands on the top edge; a 9
            // by 5 patch around it is made green nature so only the spread rule limits the forest.
            int centre = Map.mapWidth / 2;
            for (int y = 0; y < 5; y++)
            {
                for (int x = centre - 4; x <= centre + 4; x++)
                {
                    map.tiles[x + y * Map.mapWidth] = Color.Green;
                    map.influenceMap[x + y * Map.mapWidth] = Map.Influence.Nature;
                }
            }

            ClickTile(centre);

            // One right and one down, and two right, become forest; three right and three down
            // stay green, so the spread stops beyond two tiles, and the click on row 0 completes
            // without error.
            Assert.Equal(Map.forest.colour, map.tiles[centre + 1 + Map.mapWidth]);
            Assert.Equal(Map.forest.colour, map.tiles[centre + 2]);
            Assert.Equal(Color.Green, map.tiles[centre + 3]);
            Assert.Equal(Color.Green, map.tiles[centre + 3 * Map.mapWidth]);
        }

        [Fact]
        public void FoodDrawsAnAnimalThatEatsIt()
        {
            Choose(TeamType.Nature);
            Command("food");
            int tile = FindTile(Map.Influence.Nature, c => c == Color.Green || c == Map.forest.colour);
            int food = MapManager.foodResource.resources.Count;

            ClickTile(tile);

            Assert.Equal(food + 1, MapManager.foodResource.resources.Count);
            Assert.Equal(Team.maxPower - Team.placeFoodCost, global::Bias.Bias.team.power);

            // The animal starts 30 right of and 40 below the food's tile centre; up to 20
            // one-second steps give it time to reach the food and eat it, and the loop stops as
            // soon as the count drops.
            Animal animal = new Animal(TileCentre(tile) + new Vector2(30, 40));
            for (int i = 0; i < 20 && MapManager.foodResource.resources.Count > food; i++)
            {
                animal.DoLogic(1);
            }
            Assert.Equal(food, MapManager.foodResource.resources.Count);
        }

        [Fact]
        public async Task AnAnimalNeitherHangsInWaterNorWandersOffTheMap()
        {
            Map map = global::Bias.Bias.map;
            for (int y = 0; y < 5; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    // From column 100, rows 0 to 4 become water; the top-left 5 by 5 corner
                    // becomes a 3 by 3 green patch ringed by water.
                    map.tiles[100 + x + y * Map.mapWidth] = Color.Blue;
                    map.tiles[x + y * Map.mapWidth] = x < 3 && y < 3 ? Color.Green : Color.Blue;
                }
            }
            // Marking every free food taken leaves the animals nothing to seek; the finally block
            // frees it again so later tests still find food.
            Resource[] food = MapManager.foodResource.resources.Values.Cast<Resource>().Where(r => !r.taken).ToArray();
            foreach (Resource r in food)
                r.taken = true;
            try
            {
                // The test expects this point to lie in the painted water; the animal's step must
                // return within 5 seconds rather than loop, and leave it where it was.
                Animal swimmer = new Animal(new Vector2(1025, 25));
                Task swim = Task.Run(() => swimmer.DoLogic(0.02f));
                Assert.Same(swim, await Task.WhenAny(swim, Task.Delay(5000)));
                Assert.Equal(new Vector2(1025, 25), swimmer.position);

                // Over 200 two-second steps from inside the green corner, the animal must never go
                // below 0 or beyond 30 on either axis.
                Animal grazer = new Animal(new Vector2(5, 5));
                for (int i = 0; i < 200; i++)
                {
                    grazer.DoLogic(2);
                    Assert.InRange(grazer.position.X, 0, 30);
                    Assert.InRange(grazer.position.Y, 0, 30);
                }
            }
            finally
            {
                foreach (Resource r in food)
                    r.taken = false;
            }
        }

        [Fact]
        public void NatureGetsXPForItsTreesAndAnimalsAndTheMessageShowsIt()
        {
            Choose(TeamType.Nature);
            global::Bias.Bias.team.power = 0;
            // Each tree on nature ground earns natureXPperWood, scaled by 1 + (watered - 0.5) when
            // watered is above 0.5 (watered 0.8 gives 1.3 times); each animal on nature ground
            // earns natureXPperAnimal.
            float treeXP = MapManager.woodResource.resources.Values.Cast<Resource>()
                .Where(r => game.getInfluenceAtPos(r.position) == Map.Influence.Nature)
                .Sum(r => r.watered > 0.5f ? (1 + (r.watered - 0.5f)) * Team.natureXPperWood : Team.natureXPperWood);
            float animalXP = global::Bias.Bias.objectManager.objects.OfType<Animal>()
                .Count(a => game.getInfluenceAtPos(a.position) == Map.Influence.Nature) * Team.natureXPperAnimal;
            // Backdating the timer by timeBetweenXP + 1 seconds makes updateXPtimer award XP now;
            // with power set to 0 beforehand, it must then hold exactly one turn's gain.
            game.xpTimer = DateTime.Now.AddSeconds(-Team.timeBetweenXP - 1);

            game.updateXPtimer();

            Assert.Equal(treeXP + animalXP, global::Bias.Bias.team.XP, 2);
            Assert.Equal(Team.powerGainedPerTurn, global::Bias.Bias.team.power);
            // The message gives the tree XP rounded to a whole number.
            Assert.Contains("You got " + (int)Math.Round(treeXP) + " XP for your", LastMessages(2));
        }

        [Fact]
        public void NotEnoughPowerShowsAMessage()
        {
            Choose(TeamType.Nature);
            Command("tree");
            global::Bias.Bias.team.power = 0;

            ClickTile(FindTile(Map.Influence.Nature, c => c == Color.Green || c == Map.forest.colour));

            Assert.Equal("Not enough power", LastMessages(1));
        }

        [Fact]
        public void AFactorysTruckFetchesWoodOnIndustryGroundForXPAndStopsWhenNoneIsLeft()
        {
            Choose(TeamType.Industry);
            Command("factory");
            int tile = FindTile(Map.Influence.Industry, c => true);
            int objects = global::Bias.Bias.objectManager.objects.Count;

            ClickTile(tile);

            // The factory click must add two objects, a Truck among them, and cost factoryCost.
            Assert.Equal(objects + 2, global::Bias.Bias.objectManager.objects.Count);
            Assert.Equal(Team.maxPower - Team.factoryCost, global::Bias.Bias.team.power);
            Truck truck = global::Bias.Bias.objectManager.objects.OfType<Truck>().Last();
            // Wood 30 pixels right of the truck, registered under the clicked tile's patch, gives
            // it something to fetch; up to 1000 quarter-second steps run until the first XP
            // arrives, which must be exactly one wood's worth.
            Resource wood = new Resource(ResourceType.Wood, truck.position.X + 30, truck.position.Y, MapManager.getPatchIndex(tile % Map.mapWidth, tile / Map.mapWidth));
            MapManager.woodResource.resources.Add(wood.id, wood);
            for (int i = 0; i < 1000 && global::Bias.Bias.team.XP == 0; i++)
            {
                truck.DoLogic(0.25f);
            }
            Assert.Equal(Team.industryXPperWood, global::Bias.Bias.team.XP);

            // With every free wood marked taken, two more steps must leave the truck at rest; the
            // wood is freed before the assert, so a failure does not leave it hidden from later
            // tests.
            Resource[] free = MapManager.woodResource.resources.Values.Cast<Resource>().Where(r => !r.taken).ToArray();
            foreach (Resource r in free)
                r.taken = true;
            truck.DoLogic(0.25f);
            truck.DoLogic(0.25f);
            foreach (Resource r in free)
                r.taken = false;
            Assert.Equal(Vector2.Zero, truck.speed);
        }

        [Fact]
        public void IndustryXPTurnsIntoALevel()
        {
            Choose(TeamType.Industry);
            global::Bias.Bias.team.XP = Team.XPtoLevelUp + 1;

            game.updateXPtimer();

            Assert.Equal(1, global::Bias.Bias.team.level);
        }

        [Fact]
        public void NomadsBuildHutsAndHouseThreeWarriorsEachAndEarnXP()
        {
            Choose(TeamType.Nomads);
            int tile = FindTile(Map.Influence.Nomads, c => true);
            Command("warrior");
            ClickTile(tile);
            // A warrior order before any hut exists builds nothing.
            Assert.Equal(0, global::Bias.Bias.team.numWarriors);

            Command("hut");
            ClickTile(tile);
            Assert.Equal(1, global::Bias.Bias.team.numHuts);
            Command("warrior");
            // Power is refilled before each of four clicks, yet only three warriors appear, so one
            // hut houses three; power still at maximum afterwards shows the fourth click spent
            // nothing.
            for (int i = 0; i < 4; i++)
            {
                global::Bias.Bias.team.power = Team.maxPower;
                ClickTile(tile);
            }
            Assert.Equal(3, global::Bias.Bias.team.numWarriors);
            Assert.Equal(Team.maxPower, global::Bias.Bias.team.power);

            // With one hut and three warriors, the backdated timer must award 17 XP, written as 3
            // × 5 + 2.
            game.xpTimer = DateTime.Now.AddSeconds(-Team.timeBetweenXP - 1);
            game.updateXPtimer();
            Assert.Equal(3 * 5 + 2, global::Bias.Bias.team.XP);
        }

        [Fact]
        public void AWarriorWithNoPreyWandersOneStepAFrame()
        {
            List<Object2D> objects = global::Bias.Bias.objectManager.objects;
            List<Object2D> saved = new List<Object2D>(objects);
            // The object list is emptied so the warrior finds no prey, and the finally block puts
            // the saved objects back.
            objects.Clear();
            try
            {
                Vector2 start = TileCentre(FindTile(Map.Influence.Nomads, c => true));
                WarriorSoldier warrior = new WarriorSoldier(start);

                warrior.DoLogic(0.1f);

                Assert.Null(warrior.target);
                // With no target, the warrior must move exactly once, by its speed over 0.1
                // seconds.
                Assert.Equal(start + warrior.speed * 0.1f, warrior.position);
            }
            finally
            {
                objects.Clear();
                objects.AddRange(saved);
            }
        }

        [Fact]
        public void LevelUpEnablesExpandInfluenceWhichClaimsGroundAroundTheClick()
        {
            Choose(TeamType.Nature);
            global::Bias.Bias.team.power = 0;
            // XP just above XPtoLevelUp with no power: checkXP must level up, refill power to
            // maximum and enable expand influence.
            global::Bias.Bias.team.XP = Team.XPtoLevelUp + 1;

            game.checkXP();

            Assert.Equal(1, global::Bias.Bias.team.level);
            Assert.Equal(Team.maxPower, global::Bias.Bias.team.power);
            Assert.True(game.btnInfluence.enabled);

            // Pressing the button disables it, and the next tile click must claim more nature
            // ground.
            game.handleButtonClick(game.btnInfluence);
            Assert.False(game.btnInfluence.enabled);
            Map map = global::Bias.Bias.map;
            int before = map.influenceMap.Count(i => i == Map.Influence.Nature);
            ClickTile(FindTile(Map.Influence.Nature, c => true));
            Assert.True(map.influenceMap.Count(i => i == Map.Influence.Nature) > before);
        }

        [Fact]
        public void AfterTheLastLevelXPStopsCounting()
        {
            Choose(TeamType.Nature);
            global::Bias.Bias.team.level = 8;
            global::Bias.Bias.team.XP = 100000;

            // From level 8 the first check reaches level 9; at that level a second check clears
            // the XP.
            game.checkXP();
            Assert.Equal(9, global::Bias.Bias.team.level);
            game.checkXP();
            Assert.Equal(0, global::Bias.Bias.team.XP);
        }
    }
}
