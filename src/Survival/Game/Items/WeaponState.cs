/*
 * Three weapon states: ready, or waiting out a fire or reload delay.
 */
namespace Survival.Game.Items
{
    enum WeaponState
    {
        ReadyToFire,
        WaitingFireDelay,
        WaitingReloadDelay
    }
}
