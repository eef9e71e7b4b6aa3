/*
 * Two player states: standing still (Wait) or walking.
 */
namespace Survival.Game.NPCs
{  
    enum PlayerState
    { 
        Wait,
        Walk
    }
}
