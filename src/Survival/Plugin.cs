/*
 * Makes karma drop instead of rise when a story cycle ends with a den position that differs from
 * the one held before the save was brought up to date, and limits region gates to one crossing per
 * cycle. SaveState hooks decide resetKarmaThisCycle and compute oldKarma and newKarma. WinState,
 * sleep screen and karma ladder hooks read those shared instance fields to skip the passage
 * progress, show the old karma and run a fade-out/fade-in animation counted by
 * resetKarmaAnimation. SurvivalOptions supplies the switches. SurvivalSaveData keeps per-profile
 * counters so the animation is forced only the first few times.
 */
using BepInEx;
using Menu;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using RWCustom;
using UnityEngine;
using Mono.Cecil;
using MonoMod.RuntimeDetour;
using HUD;
using Menu.Remix.MixedUI;

namespace Survival
{
    /// <summary>
    /// Its instance fields are shared state between hooks that run at different moments: game
    /// start, session end, sleep screen setup and ladder updates.
    /// </summary>
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    public class Survival : BaseUnityPlugin
    {
        public const string PLUGIN_GUID = "modauthor.survival";
        public const string PLUGIN_NAME = "Survival";
        public const string PLUGIN_VERSION = "1.0.2";

        public static BepInEx.Logging.ManualLogSource Logger;

        public static SurvivalOptions options;


        public static SurvivalSaveData saveData = new();


        /// <summary>
        /// Set when a region gate requests a world switch, and cleared only when a new story game
        /// is built. While it is true and multiple crossings are disallowed, gates stay shut.
        /// </summary>
        public bool crossedGateThisCycle;
        /// <summary>
        /// Room name of that gate, so its own glyph is left out of the pulsing warning.
        /// </summary>
        public string gateNameCrossedThisCycle;

        /// <summary>
        /// Captured just before and just after SaveState.BringUpToDate inside SessionEnded. A
        /// difference between the two triggers the karma reset.
        /// </summary>
        public string oldDenPosition;
        public string newDenPosition;

        /// <summary>
        /// oldKarma is the karma before the session ended. newKarma is the value written in place
        /// of the usual increment. The screen hooks read both later.
        /// </summary>
        public int oldKarma;
        public int newKarma;

        /// <summary>
        /// karmaWasReinforced is copied before SessionEnded runs, because the reset path clears
        /// reinforcedKarma and the ladder still has to draw the old reinforcement.
        /// </summary>
        public bool karmaWasReinforced;
        public bool resetKarmaThisCycle;

        /// <summary>
        /// Frame counter for the reset animation. -1 means idle, FoodCountDownDone sets it to 0,
        /// KarmaLadder_Update adds 1 per update and returns it to -1 after animFadeInEnd.
        /// </summary>
        public int resetKarmaAnimation = -1;
        //fadeOut
        public const int animFadeOutStart = 10;
        public const int animFadeOutEnd = 50;
        /// <summary>
        /// True from frame 10 through 100 inclusive, spanning both fades and the gap between them.
        /// The Update IL hook uses it to keep the MovingB branch active.
        /// </summary>
        public bool inKarmaToZeroAnimation => resetKarmaAnimation >= animFadeOutStart && resetKarmaAnimation <= animFadeInEnd;
        //fadeIn
        public const int animFadeInStart = 60;
        public const int animFadeInEnd = 100;

        /// <summary>
        /// If hooking throws, the error is logged and the hooks after the failing one are not
        /// applied.
        /// </summary>
        public void OnEnable()
        {
            try
            {
                Logger = base.Logger;

                On.RainWorld.OnModsInit += RainWorld_OnModsInit;

                //Death screen stuff
                On.RainWorldGame.ctor += RainWorldGame_ctor;
                On.SaveState.SessionEnded += SaveState_SessionEnded;
                IL.SaveState.SessionEnded += SaveState_SessionEndedIL;
                On.Menu.SleepAndDeathScreen.GetDataFromGame += SleepAndDeathScreen_GetDataFromGame;
                IL.WinState.CycleCompleted += WinState_CycleCompleted;
                IL.Menu.KarmaLadderScreen.GetDataFromGame += KarmaLadderScreen_GetDataFromGame;
                IL.Menu.SleepAndDeathScreen.FoodCountDownDone += SleepAndDeathScreen_FoodCountDownDone;

                //AnimationStuff
                IL.Menu.KarmaLadder.GoToKarma += KarmaLadder_GoToKarma;
                IL.Menu.KarmaLadder.Update += KarmaLadder_UpdateIL;
                On.Menu.KarmaLadder.Update += KarmaLadder_Update;
                On.Menu.KarmaLadder.ctor += KarmaLadder_ctor;
                // AllAnimationDone and GetToColor are property getters, so they are detoured with
                // a MonoMod Hook on the getter found by reflection.
                _ = new Hook(typeof(KarmaLadder).GetProperty("AllAnimationDone").GetGetMethod(), KarmaLadder_AllAnimationDone);

                On.OverWorld.GateRequestsSwitchInitiation += OverWorld_GateRequestsSwitchInitiation;
                On.RegionGate.Update += RegionGate_Update;
                On.GateKarmaGlyph.Update += GateKarmaGlyph_Update;
                _ = new Hook(typeof(GateKarmaGlyph).GetProperty("GetToColor").GetGetMethod(), GateKarmaGlyph_get_GetToColor);
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex);
            }
        }


        /// <summary>
        /// Options are created after the original mod init and registered with Remix under the
        /// plugin GUID. Until this runs, options is null.
        /// </summary>
        private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            try
            {
                orig(self);

                options = new();
                MachineConnector.SetRegisteredOI(PLUGIN_GUID, options);
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex);
            }
        }


        /// <summary>
        /// A new story game starts the gate limit afresh. Other session types leave the flags as
        /// they were.
        /// </summary>
        private void RainWorldGame_ctor(On.RainWorldGame.orig_ctor orig, RainWorldGame self, ProcessManager manager)
        {
            orig(self, manager);

            if (self.IsStorySession)
            {
                crossedGateThisCycle = false;
                gateNameCrossedThisCycle = null;
            }
        }

        /// <summary>
        /// Recorded after the original call, using the room of the gate that asked for the switch.
        /// </summary>
        private void OverWorld_GateRequestsSwitchInitiation(On.OverWorld.orig_GateRequestsSwitchInitiation orig, OverWorld self, RegionGate reportBackToGate)
        {
            orig(self, reportBackToGate);

            crossedGateThisCycle = true;
            gateNameCrossedThisCycle = reportBackToGate.room.abstractRoom.name;
        }

        /// <summary>
        /// Sets dontOpen after the original update on every frame. This keeps every gate, including
        /// the one already crossed, closed for the rest of the cycle.
        /// </summary>
        private void RegionGate_Update(On.RegionGate.orig_Update orig, RegionGate self, bool eu)
        {
            orig(self, eu);

            if(crossedGateThisCycle && !options.allowCrossingMultipleGatesInOneCycle.Value)
            {
                self.dontOpen = true;
            }
        }

        private delegate Color orig_GateKarmaGlyph_get_GetToColor(GateKarmaGlyph self);
        /// <summary>
        /// t = 0.4 + 0.5·sin(sinAdder/12) ranges from -0.1 to 0.9, and Color.Lerp clamps it. The
        /// tint therefore swings between the default colour and 90% of the way to red.
        /// </summary>
        private Color GateKarmaGlyph_get_GetToColor(orig_GateKarmaGlyph_get_GetToColor orig, GateKarmaGlyph self)
        {
            return crossedGateThisCycle && !options.allowCrossingMultipleGatesInOneCycle.Value
                ? Color.Lerp(self.myDefaultColor, new Color(1f, 0f, 0f), 0.4f + 0.5f * Mathf.Sin(self.sinAdder / 12f))
                : orig(self);
        }

        /// <summary>
        /// Advances sinAdder only for gates other than the one crossed, so only those glyphs pulse.
        /// The crossed gate's glyph keeps its current phase.
        /// </summary>
        private void GateKarmaGlyph_Update(On.GateKarmaGlyph.orig_Update orig, GateKarmaGlyph self, bool eu)
        {
            orig(self, eu);

            if (crossedGateThisCycle && !options.allowCrossingMultipleGatesInOneCycle.Value)
            {
                if (self.gate.room.abstractRoom.name != gateNameCrossedThisCycle)
                {
                    self.sinAdder += 1f;
                }
            }
        }



        /// <summary>
        /// Clears the flag and snapshots reinforcement before the original method runs. The IL
        /// patch below sets the flag again inside that method and may clear reinforcedKarma.
        /// </summary>
        private void SaveState_SessionEnded(On.SaveState.orig_SessionEnded orig, SaveState self, RainWorldGame game, bool survived, bool newMalnourished)
        {
            resetKarmaThisCycle = false;
            karmaWasReinforced = self.deathPersistentSaveData.reinforcedKarma;

            orig(self, game, survived, newMalnourished);
        }
        private void SaveState_SessionEndedIL(ILContext il)
        {
            try
            {
                // The patch depends on the IL shape of SessionEnded. If a pattern is not found,
                // GotoNext throws and the error is logged.
                ILCursor c = new(il);

                //Let's keep the old den position before progression.ClearOutSaveStateFromMemory(); in DenitializeGame sets it to null.
                _ = c.GotoNext(x => x.MatchLdarg(0), x => x.MatchLdarg(1), x => x.MatchCall<SaveState>(nameof(SaveState.BringUpToDate)));
                // Emitted before the BringUpToDate call, so oldDenPosition holds the den as it was
                // before the save is brought up to date.
                _ = c.Emit(OpCodes.Ldarg_0);
                _ = c.EmitDelegate((SaveState self) =>
                {
                    oldDenPosition = self.denPosition;
                });
                // Steps past the matched ldarg.0, ldarg.1 and call, so the next delegate runs
                // after BringUpToDate.
                c.Index += 3;
                _ = c.Emit(OpCodes.Ldarg_0);
                _ = c.Emit(OpCodes.Ldarg_1);
                _ = c.EmitDelegate((SaveState self, RainWorldGame game) =>
                {
                    newDenPosition = self.denPosition;
                    // A reset applies only when the den changed and either the all-campaigns
                    // option is on, or the Survivor/Monk option is on and the slot is White or
                    // Yellow. The animation counter is rearmed to idle.
                    resetKarmaThisCycle = oldDenPosition != newDenPosition && (options.enableForAllCampaigns.Value || (options.enableForSurvMonk.Value && (game.GetStorySession.saveStateNumber == SlugcatStats.Name.White || game.GetStorySession.saveStateNumber == SlugcatStats.Name.Yellow)));
                    resetKarmaAnimation = -1;
                });

                // Finds the karma + 1 increment and records the instruction after the add. It then
                // places the cursor between the karma load and the constant, so the loaded karma
                // becomes the delegate's argument.
                _ = c.GotoNext(x => x.MatchLdfld<DeathPersistentSaveData>("karma"), x => x.MatchLdcI4(1), x => x.MatchAdd());
                c.Index += 3;
                Instruction brInstruction = c.Next;
                c.Index -= 2;

                _ = c.Emit(OpCodes.Ldarg_0);
                _ = c.EmitDelegate((int karma, SaveState self) =>
                {
                    oldKarma = self.deathPersistentSaveData.karma;
                    // With a reset, karma 6 gives 5 and karma 3 gives 0; any karma of 4 or less
                    // drops to 0. Without a reset, karma 6 gives 7 as before.
                    newKarma = resetKarmaThisCycle ? (karma > 4 ? karma - 1 : 0) : karma + 1;
                    if (resetKarmaThisCycle)
                    {
                        self.deathPersistentSaveData.reinforcedKarma = false;
                    }
                    return newKarma;
                });
                // Jumps over the original ldc.i4.1 and add, so the delegate's result takes their
                // place on the stack.
                _ = c.Emit(OpCodes.Br, brInstruction);
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Decides whether the sleep screen forces the karma animation to be watched. Each case is
        /// capped by a persisted counter, so forcing happens only the first one or two times.
        /// </summary>
        private void SleepAndDeathScreen_GetDataFromGame(On.Menu.SleepAndDeathScreen.orig_GetDataFromGame orig, SleepAndDeathScreen self, KarmaLadderScreen.SleepDeathScreenDataPackage package)
        {
            orig(self, package);

            var mpd = self.manager.rainWorld.progression.miscProgressionData;

            // Death screens keep the original behaviour, though mpd is fetched before this test.
            if (!self.IsSleepScreen) return;

            // A normal increase is forced on the first two sleeps. After that, only reset cases
            // can force the animation.
            if (!resetKarmaThisCycle && saveData.GetInteger(mpd, SurvivalSaveData.Integers.watchedKarmaIncrease) < 2)
            {
                self.forceWatchAnimation = true;
                saveData.Increment(mpd, SurvivalSaveData.Integers.watchedKarmaIncrease);
            }
            else if (resetKarmaThisCycle)
            {
                // Reset cases split on oldKarma: exactly 0 is forced once, while 1 to 4 and above
                // 4 are forced twice each. These are the same bands used when newKarma is
                // computed.
                if (oldKarma == 0 && saveData.GetInteger(mpd, SurvivalSaveData.Integers.watchedKarmaResetAlreadyZero) < 1)
                {
                    self.forceWatchAnimation = true;
                    saveData.Increment(mpd, SurvivalSaveData.Integers.watchedKarmaResetAlreadyZero);
                }
                else if (oldKarma > 0 && oldKarma <= 4 && saveData.GetInteger(mpd, SurvivalSaveData.Integers.watchedKarmaResetNotZero) < 2)
                {
                    self.forceWatchAnimation = true;
                    saveData.Increment(mpd, SurvivalSaveData.Integers.watchedKarmaResetNotZero);
                }
                else if (oldKarma > 4 && saveData.GetInteger(mpd, SurvivalSaveData.Integers.watchedKarmaResetAboveFive) < 2)
                {
                    self.forceWatchAnimation = true;
                    saveData.Increment(mpd, SurvivalSaveData.Integers.watchedKarmaResetAboveFive);
                }


                // Checked separately, so a reinforced reset can bump its own counter and one of
                // the three above in the same sleep.
                if (karmaWasReinforced && saveData.GetInteger(mpd, SurvivalSaveData.Integers.watchedKarmaResetReinforced) < 2)
                {
                    self.forceWatchAnimation = true;
                    saveData.Increment(mpd, SurvivalSaveData.Integers.watchedKarmaResetReinforced);
                }
            }
        }

        /// <summary>
        /// Inserts a test right after the local store that precedes the karmaCap - 1 comparison.
        /// When resetting, control jumps to that comparison's blt target, skipping the block it
        /// guards.
        /// </summary>
        private void WinState_CycleCompleted(ILContext il)
        {
            try
            {
                ILCursor c = new(il);

                //We're gonna put the condition here. if (resetKarmaThisCycle) { NO KARMA SYMBOL } else { KARMA SYMBOL inc. ... }
                ILLabel afterSurvivorPassageIncrement = null;
                _ = c.GotoNext(x => x.MatchLdfld<DeathPersistentSaveData>("karmaCap"),
                x => x.MatchLdcI4(1),
                x => x.MatchSub(),
                x => x.MatchBlt(out afterSurvivorPassageIncrement));
                // Local index 12 is fixed, so this match depends on the current local layout of
                // CycleCompleted.
                _ = c.GotoPrev(MoveType.After, x => x.MatchStloc(12)); //This is the start of the above condition.
                _ = c.EmitDelegate(() => resetKarmaThisCycle);
                _ = c.Emit(OpCodes.Brtrue, afterSurvivorPassageIncrement.Target);
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Replaces the result of the first "+ (-1)" in GetDataFromGame with oldKarma on the sleep
        /// screen during a reset. On other screens, or without a reset, the value passes through
        /// unchanged.
        /// </summary>
        private void KarmaLadderScreen_GetDataFromGame(ILContext il)
        {
            try
            {
                ILCursor c = new(il);

                _ = c.GotoNext(MoveType.After, x => x.MatchLdcI4(-1), x => x.MatchAdd());
                _ = c.Emit(OpCodes.Ldarg_0);
                _ = c.EmitDelegate((int karma, KarmaLadderScreen self) =>
                {
                    if (self.ID == ProcessManager.ProcessID.SleepScreen && resetKarmaThisCycle)
                    {
                        return oldKarma;
                    }
                    else return karma;
                });
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// After the IsSleepScreen test, swaps the next "+ 1" result for newKarma when resetting.
        /// It also starts the animation counter at 0, which KarmaLadder_Update then advances.
        /// </summary>
        private void SleepAndDeathScreen_FoodCountDownDone(ILContext il)
        {
            try
            {
                ILCursor c = new(il);

                _ = c.GotoNext(MoveType.After, x => x.MatchCall(typeof(SleepAndDeathScreen).GetProperty("IsSleepScreen").GetGetMethod()), x => x.MatchBrfalse(out _));
                _ = c.GotoNext(MoveType.After, x => x.MatchLdcI4(1), x => x.MatchAdd()); //This Ldc.I4.1 before the Add is the increment of oldKarma. We make it the newKarma to show the karma that passage will make
                _ = c.EmitDelegate<System.Func<int, int>>((oldKarmaPlusOne) =>
                {
                    if (resetKarmaThisCycle)
                    {
                        resetKarmaAnimation = 0;
                        return newKarma;
                    }
                    else return oldKarmaPlusOne;
                });
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }
        /// <summary>
        /// Inserts, before the ldarg.2/brfalse pair, a branch to the same target. During a reset
        /// GoToKarma therefore takes the path it would take if that argument were false.
        /// </summary>
        private void KarmaLadder_GoToKarma(ILContext il)
        {
            try
            {
                ILCursor c = new(il);

                ILLabel label = null;

                _ = c.GotoNext(x => x.MatchLdarg(2), x => x.MatchBrfalse(out label));

                _ = c.EmitDelegate(() =>
                {
                    return resetKarmaThisCycle;
                });

                _ = c.Emit(OpCodes.Brtrue, label);
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Builds the ladder as reinforced if karma was reinforced before the session ended, since
        /// the reset has already cleared the save flag by now.
        /// </summary>
        private void KarmaLadder_ctor(On.Menu.KarmaLadder.orig_ctor orig, KarmaLadder self, Menu.Menu menu, MenuObject owner, Vector2 pos, HUD.HUD hud, IntVector2 displayKarma, bool reinforced)
        {
            orig(self, menu, owner, pos, hud, displayKarma, karmaWasReinforced || reinforced);
        }

        private delegate bool orig_KarmaLadder_get_AllAnimationDone(KarmaLadder self);

        /// <summary>
        /// Keeps the ladder reporting unfinished while the reset counter runs, so the screen waits
        /// for the fade-in and the final Bump.
        /// </summary>
        private bool KarmaLadder_AllAnimationDone(orig_KarmaLadder_get_AllAnimationDone orig, KarmaLadder self)
        {
            return orig(self) && resetKarmaAnimation == -1;
        }


        /// <summary>
        /// Widens the MovingB test to cover the animation window, and short-circuits the
        /// displayKarma.x == moveToKarma test during a reset.
        /// </summary>
        private void KarmaLadder_UpdateIL(ILContext il)
        {
            try
            {
                ILCursor c = new(il);

                _ = c.GotoNext([x => x.MatchLdsfld<KarmaLadder.Phase>(nameof(KarmaLadder.Phase.MovingB)), x => x.MatchCall(typeof(ExtEnum<KarmaLadder.Phase>).GetMethod("op_Equality")), x => x.MatchBrfalse(out _), x => x.MatchLdarg(0), x => x.MatchLdarg(0), x => x.MatchLdfld<KarmaLadder>(nameof(KarmaLadder.reinforcementLines))]);
                // Skips the ldsfld and op_Equality, so the delegate receives the comparison's bool
                // before brfalse consumes it.
                c.Index += 2;

                _ = c.EmitDelegate((bool phaseIsMovingB) =>
                {
                    return phaseIsMovingB || inKarmaToZeroAnimation;
                });

                ILLabel label = null;
                // The cursor stops at the ldarg.0 that begins the comparison. The emitted branch
                // jumps to the beq target, as if displayed and target karma were already equal.
                _ = c.GotoNext([x => x.MatchLdarg(0), x => x.MatchLdflda<KarmaLadder>(nameof(KarmaLadder.displayKarma)), x => x.MatchLdfld<IntVector2>(nameof(IntVector2.x)), x => x.MatchLdarg(0), x => x.MatchLdfld<KarmaLadder>(nameof(KarmaLadder.moveToKarma)), x => x.MatchBeq(out label)]);

                _ = c.EmitDelegate(() =>
                {
                    return resetKarmaThisCycle;
                });

                _ = c.Emit(OpCodes.Brtrue, label);
            }
            catch (System.Exception e)
            {
                Logger.LogError(e);
            }
        }
        /// <summary>
        /// Runs after the original update, so its energy, scroll and glow values override what the
        /// original set this frame.
        /// </summary>
        private void KarmaLadder_Update(On.Menu.KarmaLadder.orig_Update orig, KarmaLadder self)
        {
            orig(self);

            // Runs only after FoodCountDownDone has set the counter to 0.
            if (!resetKarmaThisCycle || resetKarmaAnimation < 0) return;

            resetKarmaAnimation++;

            // At frame 10 the start-moving sound plays, using the Saint variant when MSC is active
            // and the save is Saint's.
            if (resetKarmaAnimation == animFadeOutStart)
            {
                if (ModManager.MSC && self.menu is KarmaLadderScreen k && k.saveState != null && k.saveState.saveStateNumber == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint)
                {
                    self.menu.PlaySound(MoreSlugcats.MoreSlugcatsEnums.MSCSoundID.MENU_Karma_Ladder_Start_Moving_Saint);
                }
                else
                {
                    self.menu.PlaySound(SoundID.MENU_Karma_Ladder_Start_Moving);
                }
            }

            // Frames 11 to 99 hold the movement loop at full volume and pitch 0.
            if (animFadeOutStart < resetKarmaAnimation && resetKarmaAnimation < animFadeInEnd)
            {
                if (self.movementSoundLoop != null)
                {
                    self.movementSoundLoop.loopVolume = 1f;
                    self.movementSoundLoop.loopPitch = 0f;
                }
            }


            // Frames 1 to 50: energy is InverseLerp(50, 10, frame), which is 1 up to frame 10 and
            // falls to 0 at frame 50; frame 30 gives 0.5.
            if (resetKarmaAnimation <= animFadeOutEnd)
            {
                for (var i = 0; i < self.karmaSymbols.Count; i++) self.karmaSymbols[i].energy = Mathf.InverseLerp(animFadeOutEnd, animFadeOutStart, resetKarmaAnimation);
                self.selectionGlow = Custom.LerpAndTick(self.selectionGlow, 0f, 0.2f, 0.0125f);
            }
            else if (resetKarmaAnimation < animFadeInStart)
            {
                // Frames 51 to 59 keep the symbols dark while display and scroll jump to newKarma,
                // so the change happens unseen.
                for (var i = 0; i < self.karmaSymbols.Count; i++) self.karmaSymbols[i].energy = 0;
                self.displayKarma.x = newKarma;
                self.lastScroll = self.scroll = newKarma;
                self.selectionGlow = 0;
            }
            else if (resetKarmaAnimation <= animFadeInEnd)
            {
                // Frames 60 to 100: energy climbs from 0 back to 1, so frame 80 gives 0.5.
                for (var i = 0; i < self.karmaSymbols.Count; i++) self.karmaSymbols[i].energy = Mathf.InverseLerp(animFadeInStart, animFadeInEnd, resetKarmaAnimation);

                float t = Mathf.InverseLerp(animFadeInStart, animFadeInEnd, resetKarmaAnimation);
                // Glow is sin(t^5·π)·0.4. It stays near 0 for most of the fade-in, peaks at 0.4
                // when t^5 = 0.5 (t ≈ 0.87, about frame 95), and is back to 0 at frame 100.
                self.selectionGlow = Mathf.Sin(Mathf.Pow(t, 5f) * Mathf.PI) * 0.4f;
                self.flat = 0f;
            }
            else if (resetKarmaAnimation > animFadeInEnd)
            {
                // At frame 101 control returns through the Bump phase and the reinforcement
                // display is dropped. The counter goes back to -1, which also lets
                // AllAnimationDone report true.
                self.NewPhase(KarmaLadder.Phase.Bump);
                self.reinforced = false;
                resetKarmaAnimation = -1;
            }
        }
    }

    /// <summary>
    /// Provides three Remix booleans, which the hooks read each time they run.
    /// </summary>
    public class SurvivalOptions : OptionInterface
    {
        public Configurable<bool> enableForSurvMonk;
        public Configurable<bool> enableForAllCampaigns;
        public Configurable<bool> allowCrossingMultipleGatesInOneCycle;

        public SurvivalOptions()
        {
            // Defaults are Survivor/Monk on, all campaigns off, and multiple gates per cycle off.
            enableForSurvMonk = config.Bind("enableForSurvMonk", true);
            enableForAllCampaigns = config.Bind("enableForAllCampaigns", false);
            allowCrossingMultipleGatesInOneCycle = config.Bind("allowCrossingMultipleGatesInOneCycle", false);
        }

        public override void Initialize()
        {
            Tabs = new OpTab[]
            {
                new OpTab(this, "Options"),
            };

            // Each call lowers y by 30 first, so the rows sit at 490, 460 and 430.
            float y = 520;

            AddCheckboxWithLabel(enableForSurvMonk, 20, y -= 30, "Enable mechanical changes for Survivor and Monk", "");
            AddCheckboxWithLabel(enableForAllCampaigns, 20, y -= 30, "Enable mechanical changes for all campaigns", "");
            AddCheckboxWithLabel(allowCrossingMultipleGatesInOneCycle, 20, y -= 30, "Allow crossing multiple gates in one cycle", "");
        }

        private void AddCheckboxWithLabel(Configurable<bool> configurable, float x, float y, string label, string description)
        {
            OpCheckBox checkBox = new(configurable, x, y)
            {
                description = description
            };
            // The label sits 40 units right of and 3 units below the checkbox, and shares its
            // bumpBehav object so both react together.
            OpLabel checkBoxLabel = new(new Vector2(x + 40, y - 3), new Vector2(260, 30), label, FLabelAlignment.Left, false, null)
            {
                description = description,
                bumpBehav = checkBox.bumpBehav
            };
            Tabs[0].AddItems([
                checkBox,
                checkBoxLabel]);
        }
    }

    /// <summary>
    /// Stores counters in the misc progression unrecognizedSaveStrings list as entries of prefixed
    /// key name, "&lt;mpdB&gt;", then the value.
    /// </summary>
    public class SurvivalSaveData
    {
        public const string keyPrefix = "MODAUTHOR_SURVIVAL_";

        public enum Integers
        {
            watchedKarmaIncrease,
            watchedKarmaResetAlreadyZero,
            watchedKarmaResetNotZero,
            watchedKarmaResetReinforced,
            watchedKarmaResetAboveFive,
        }

        /// <summary>
        /// Returns the value of the first entry whose part before &lt;mpdB&gt; equals the prefixed
        /// key name, or 0 when no entry matches.
        /// </summary>
        public int GetInteger(PlayerProgression.MiscProgressionData mpd, Integers key)
        {
            for (int i = 0; i < mpd.unrecognizedSaveStrings.Count; i++)
            {
                string[] s = mpd.unrecognizedSaveStrings[i].Split(["<mpdB>"], System.StringSplitOptions.None);
                if (s[0] == keyPrefix + key.ToString())
                {
                    return int.Parse(s[1]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Rewrites the first matching entry with its value plus one. If none matches, it appends
        /// an entry with 1, so a missing key counts up from 0.
        /// </summary>
        public void Increment(PlayerProgression.MiscProgressionData mpd, Integers key)
        {
            for (int i = 0; i < mpd.unrecognizedSaveStrings.Count; i++)
            {
                string[] s = mpd.unrecognizedSaveStrings[i].Split(["<mpdB>"], System.StringSplitOptions.None);
                if (s[0] == keyPrefix + key.ToString())
                {
                    mpd.unrecognizedSaveStrings[i] = string.Format("{0}<mpdB>{1}", keyPrefix + key.ToString(), int.Parse(s[1]) + 1);
                    return;
                }
            }

            mpd.unrecognizedSaveStrings.Add(string.Format("{0}<mpdB>{1}", keyPrefix + key.ToString(), 1));
        }
    }
}
