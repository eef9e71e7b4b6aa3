/*
 * Holds the player's team: tuning constants shared by all teams, the team type, a tool mode for
 * each type, and XP, level, power and hut and warrior counts. Truck and WarriorSoldier add XP
 * directly, and WarriorSoldier caps power at maxPower. resetMode sets the mode belonging to the
 * team's type back to its first option.
 */
using Microsoft.Xna.Framework;

namespace Bias
{
    public enum TeamType
    {
        Industry, Nature, Nomads, None
    }

    public enum NatureMode
    {
        PlaceTree, Rain, PlaceFood, PlaceInfluence
    }

    public enum WarriorMode
    {
        Recruit, PlaceInfluence, BuildHut
    }

    public enum IndustryMode
    {
        PlaceBuilding, PlaceInfluence, Smog
    }

    public class Team
    {
        public static float timeBetweenXP = 10;
        public static float natureXPperWood = 0.5f;
        public static float natureXPperAnimal = 0.5f;
        public static float industryXPperWood = 1.0f;
        public static float XPtoLevelUp = 200;
        public static float XPincreasePerLevel = 400;
        public static float maxPower = 100;
        public static float powerGainedPerTurn = 25;
        public static float newInfluenceSize = 20;
        public static float waterDecayAmount = 0.0001f;
        public static float waterIncreaseRate = 0.001f;
        public static float rainArea = 50;
        public static float placeTreeCost = 10;
        public static float placeFoodCost = 5;
        public static float rainCost = 0.1f;
        public static float warriorCost = 20;
        public static float hutCost = 50;
        public static float factoryCost = 50;
        public static float smogCost = 5;

        /// <summary>
        /// Only the mode matching teamType is changed by resetMode; the other two keep their
        /// values.
        /// </summary>
        public NatureMode natureMode;
        public WarriorMode warriorMode;
        public IndustryMode industryMode;
        public TeamType teamType;
        public float XP;
        /// <summary>
        /// level is never set here and starts at 0.
        /// </summary>
        public int level;
        public float power;
        public int numHuts;
        public int numWarriors;
        
        public Team(TeamType teamType)
        {
            this.teamType = teamType;

            natureMode = NatureMode.PlaceTree;
            warriorMode = WarriorMode.Recruit;
            industryMode = IndustryMode.PlaceBuilding;

            // Starts at full power.
            power = maxPower;
            numHuts = 0;
            numWarriors = 0;
        }

        public void resetMode()
        {
            // A team of type None matches no branch and keeps all modes as they are.
            if (teamType == TeamType.Nature)
                natureMode = NatureMode.PlaceTree;
            else if(teamType == TeamType.Industry)
                industryMode = IndustryMode.PlaceBuilding;
            else if(teamType == TeamType.Nomads)
                warriorMode = WarriorMode.Recruit;
        }
    }
}
