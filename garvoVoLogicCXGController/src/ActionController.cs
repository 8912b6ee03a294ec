/*
 * Runs a turn-based tile game's actions through a queue kept on game.RoundDescription.
 * CheckAndExecuteAction dispatches an action by type. An Execute method either applies the action
 * at once or parks it in ActionToComplete with a ReplyType and asks the message manager for input;
 * CompleteAction later routes the filled-in reply to the matching Complete method. An applied
 * action is appended to PlayedActionList and may push more actions into EnqueuedActions; when
 * dofollowup is set, DoFollowupAction pops the next queued action and recurses. The Undo methods
 * reverse one played action by stripping the queue entries its run added and, when wasEnqueued is
 * set, putting it back at the queue front, so they must run in reverse play order against the
 * queue as that run left it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.CXG.Model.Actions;
using garvoVo.Logic.CXG.Model;
using garvoVo.Logic.CXG.Model.Preconditions;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Controller
{
    public partial class ActionController
    {


        /// <summary>
        /// Applies a scorer advance once the integer reply has named which of the three tracks to
        /// move, on the flowerpot tracks or the plant-cover tracks as Flowerpot says. It then
        /// grants the side effects of the move: a beehive when a track tops out, a bonus flowerpot
        /// when every track of that kind has left zero, and a cat when the cube crosses the cat
        /// threshold.
        /// </summary>
        static void CompleteAdvanceScoringCubeAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (AdvanceScoringCubeAction)game.RoundDescription.ActionToComplete;
            // The reply is read from the shared RoundDescription, so CompleteAction must only be
            // called after the reply fields are set for this parked action.
            action.ChosenIndex = game.RoundDescription.IntegerReply;
            // Both flags are reset so that re-running the same action object records only what
            // this run grants. UndoAdvanceScoringCubeAction reads CatAwarded to decide whether to
            // take a cat back and pop a queued PlaceCatAction.
            action.CatAwarded = action.BeehiveAwarded = false;

            // Only indices 0, 1 and 2 name a track. When this throws, ChosenIndex is already
            // stored and the flags are cleared, but no track has been touched and nothing has been
            // recorded.
            if (action.ChosenIndex > 2 || action.ChosenIndex < 0)
            {
                throw new Exception("Chosenindex is illegal");
            }
                

            if (action.Flowerpot)
            {
                // The level before the move is kept on the action so that the undo can write it
                // back exactly, even when clamping at the top shortened the move.
                action.OldScorerLevel = game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex];
                if (action.OldScorerLevel == 16)
                    throw new Exception("Can't move a scorer that has already reached the top!");
                // Both checks are taken from the level before the move and require a flowerbed. A
                // cat is earned only when the cube goes from 6 or below to 7 or above. For
                // example, level 5 with Amount 3 gives 8 and earns a cat, while level 7 plus 3
                // earns none.
                var belowcatthreshold = action.OldScorerLevel < 7  && game.Players[game.GetCurrentPlayer()].HasFlowerbed();
                var startedatzero = action.OldScorerLevel == 0 && game.Players[game.GetCurrentPlayer()].HasFlowerbed();
                int newval=action.OldScorerLevel + action.Amount;
                // Flowerpot tracks top out at 16. For example, 14 + 5 = 19 is clamped to 16, and
                // the display is told the cube moved 2. Reaching the top offers a beehive only to
                // a player holding none while fewer than two tokens have been handed out.
                if (newval>=16)
                {
                    newval = 16;
                    if (game.Players[game.GetCurrentPlayer()].Beehives == 0 && game.BeehiveTokensAwarded < 2)
                    {
                        // The award is appended to the end of the queue. ExecuteAwardBeehiveAction
                        // checks the same two conditions again when the award is popped, so a
                        // player who got a beehive in between receives nothing.
                        game.RoundDescription.EnqueuedActions.Add(new AwardBeehiveAction());
                    }
                }
                game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex] = newval;
                // The delta passed on is newval minus the old level, which is the real distance
                // after clamping, not action.Amount.
                messageManager.DisplayAdvanceScoringCube(game.Players[game.GetCurrentPlayer()].Id, true, action.ChosenIndex, newval - action.OldScorerLevel);

                // Only a cube leaving zero can turn the last zero track nonzero, so the
                // three-track scan runs only in that case.
                if (startedatzero)
                {
                    bool allgreater = true;
                    //Check if all scorers are above zero, thus a bonus flowerpot can be awarded
                    for(int i = 0; i < 3; i++)
                    {
                        if (game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[i] == 0)
                        {
                            allgreater = false;
                            break;
                        }
                    }
                    if (allgreater && game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                    {

                        messageManager.DisplayEarnFlowerpot(game.Players[game.GetCurrentPlayer()].Id);
                         // With bonusPot set, CompletePlaceFlowerpotAction leaves Rambled and
                         // Placed alone, so this extra pot does not count as the turn's placement.
                         game.RoundDescription.EnqueuedActions.Add(new PlaceFlowerpotAction() { bonusPot=true});
                    }

                }


                //cat
                if (belowcatthreshold && newval > 6 && game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                {
                    game.Players[game.GetCurrentPlayer()].Cats++;
                    game.Players[game.GetCurrentPlayer()].Stats.GatheredCats++;
                    action.CatAwarded = true;
                    messageManager.DisplayEarnCat(game.Players[game.GetCurrentPlayer()].Id);
                    // The queue at this point can hold, in order, a beehive award, then a bonus
                    // pot, then this cat placement. UndoAdvanceScoringCubeAction pops them from
                    // the end in the reverse order: cat, pot, beehive.
                    if (game.Players[game.GetCurrentPlayer()].Cats > 2)
                    {
                        game.RoundDescription.EnqueuedActions.Add(new PlaceCatAction());
                    }
                }
            }
            else
            {
                // In the plant-cover branch the top is 8 and the cat threshold is 4. Here the
                // old-level checks do not require a flowerbed, but the cat award below still does.
                // The bonus pot also requires a flowerbed, and a bonus earned on these tracks is
                // still a flowerpot placement.
                action.OldScorerLevel = game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex];
                if (action.OldScorerLevel == 8)
                    throw new Exception("Can't move a scorer that has already reached the top!");
                var belowcatthreshold = action.OldScorerLevel < 4;
                var startedatzero = action.OldScorerLevel == 0;
                int newval = action.OldScorerLevel + action.Amount;
                // For example, 6 + 4 = 10 is clamped to 8, and the displayed delta is 2. The
                // beehive rule is the same as on the flowerpot tracks.
                if (newval >= 8)
                {
                    newval = 8;
                    if (game.Players[game.GetCurrentPlayer()].Beehives == 0 && game.BeehiveTokensAwarded < 2)
                    {
                        game.RoundDescription.EnqueuedActions.Add(new AwardBeehiveAction());
                    }
                }
                game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex] = newval;
                messageManager.DisplayAdvanceScoringCube(game.Players[game.GetCurrentPlayer()].Id, false, action.ChosenIndex, newval - action.OldScorerLevel);

                if (startedatzero)
                {
                    bool allgreater = true;
                    //Check if all scorers are above zero, thus a bonus flowerpot can be awarded
                    for (int i = 0; i < 3; i++)
                    {
                        if (game.Players[game.GetCurrentPlayer()].PlantCoversScorers[i] == 0)
                        {
                            allgreater = false;
                            break;
                        }
                    }
                    if (allgreater && game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                    {

                        messageManager.DisplayEarnFlowerpot(game.Players[game.GetCurrentPlayer()].Id);
                        game.RoundDescription.EnqueuedActions.Add(new PlaceFlowerpotAction() { bonusPot = true });
                    }

                }

               //cat
                if (belowcatthreshold && newval > 3 && game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                {
                    game.Players[game.GetCurrentPlayer()].Cats++;
                    game.Players[game.GetCurrentPlayer()].Stats.GatheredCats++;
                    action.CatAwarded = true;
                    messageManager.DisplayEarnCat(game.Players[game.GetCurrentPlayer()].Id);
                    if (game.Players[game.GetCurrentPlayer()].Cats > 2)
                    {
                        game.RoundDescription.EnqueuedActions.Add(new PlaceCatAction());
                    }
                }
            }
            // The action is recorded only after every check has passed, so an exception above
            // leaves PlayedActionList unchanged.
            game.PlayedActionList.Add(action);
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// Ends one player's turn and moves the gardener one step around a loop of 20 positions.
        /// Each time the gardener arrives at GardnerTurnPos, GardnerCounter goes up by one, up to
        /// 6. At 6, small flowerbeds are discarded, and an arrival with the counter already at 6
        /// ends the phase.
        /// </summary>
        static void ExecuteGardenerPhaseAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            GardenerPhaseAction gpa = (GardenerPhaseAction)action;
            Guid id = game.GetCurrentPlayer();
            // The turn passes before the gardener moves. The time quota is booked for the outgoing
            // player id, and a due time is set for the player now current.
            game.SetCurrentPlayer(GameLogicController.GetNextPlayer(game, game.GetCurrentPlayer()));
            BaseLogic.BaseController.TurnTimeHelper.SetPlayerTimeQuota(game, id);
            BaseLogic.BaseController.TurnTimeHelper.SetPlayerDueTime(game, game.GetCurrentPlayer());
            // Both values are saved so that UndoGardenerPhaseAction can put the gardener back
            // after the skipping and wrapping below.
            gpa.oldGardnerCounter = game.Nursery.GardnerCounter;
            gpa.oldGardnerPos = game.Nursery.GardnerPos;

            game.Nursery.GardnerPos++;
            // With fewer than four players, positions 4, 9, 14 and 19 are stepped over. For
            // example, 3 goes to 4 and then 5. The wrap check comes after the skip, so 18 goes to
            // 19 and then 20, which wraps to 0.
            if (game.Players.Count < 4)
            {
                if (game.Nursery.GardnerPos == 4 || game.Nursery.GardnerPos == 9 || game.Nursery.GardnerPos == 14 || game.Nursery.GardnerPos == 19)
                {
                    game.Nursery.GardnerPos++;
                }
            }
            if (game.Nursery.GardnerPos == 20)
                game.Nursery.GardnerPos = 0;


            //slap gardner to next value
            bool isnotlast = false;
            // The counter moves only when the gardener lands exactly on GardnerTurnPos. Because of
            // the skip above, a turn position of 4, 9, 14 or 19 is never landed on when fewer than
            // four players play.
            if (game.Nursery.GardnerPos == game.Nursery.GardnerTurnPos)
            {
                //if we can advance forward, to do that
                if (game.Nursery.GardnerCounter < 6)
                {
                    game.Nursery.GardnerCounter++;//advance
                    // isnotlast becomes true only when the counter was raised on this step, and it
                    // is what DisplayAdvanceGarnder receives.
                    isnotlast = true;
                    //if we have completetly evelvated to 6, we have to clear flowerbeds with less than 3 tiles!
                    if (game.Nursery.GardnerCounter == 6)
                    {
                        // Each player slot whose flowerbed holds two pieces or fewer is emptied to
                        // -1. Its flowerbed id is appended to ClearedFlowerbeds in
                        // player-then-slot order. UndoGardenerPhaseAction refills the -1 slots
                        // walking the players in that same order, so the order of Players must not
                        // change in between.
                        gpa.ClearedFlowerbeds = new List<int>();
                        foreach (KeyValuePair<Guid, Player> pairs in game.Players)
                        {
                            //go through all flowerbeds
                            for (int j = 0; j < 2; j++)
                            {
                                //only flowerbeds with less than 3 tiles will be affected
                                if (game.AllFlowerbeds[pairs.Value.FlowerbedsIds[j]].PieceTuples.Count() <= 2)
                                {

                                    gpa.ClearedFlowerbeds.Add(pairs.Value.FlowerbedsIds[j]);
                                    pairs.Value.FlowerbedsIds[j] = -1;
                                    messageManager.DisplayDiscardFlowerBed(pairs.Key, j);
                                }
                            }
                        }


                        //check if all players are out of flowerbeds ->stop
                        if (GameLogicController.AllPlayersHaveNoFlowerbeds(game))
                        {
                            game.PlayedActionList.Add(gpa);
                            GameLogicController.EndPhase(game, messageManager);
                            return;
                        }
                    }
                }
                else
                {
                    // This branch is an arrival at the turn position with the counter already at
                    // 6. It records the action and ends the phase, and the queue must be empty at
                    // this point.
                    game.PlayedActionList.Add(gpa);
                    //game end condition
                    if(game.RoundDescription.EnqueuedActions.Count>0)
                    {
                        throw new Exception("Shouldn't have any actions");
                    }
                    GameLogicController.EndPhase(game, messageManager);
                    return;
                }

            }
            messageManager.DisplayAdvanceGarnder(isnotlast);

            // On the normal path the next turn begins with a queued StartTurnPhaseAction.
            // UndoGardenerPhaseAction expects that action as the last queue entry and removes it.
            game.GamePhase = GamePhase.StartTurnPhase;
            game.RoundDescription.EnqueuedActions.Add(new StartTurnPhaseAction());


            game.PlayedActionList.Add(gpa);
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }

        }


        /// <summary>
        /// After a planting step, decides whether the current player is prompted again or play
        /// moves to the gardener phase. Only RefillPhase, which throws, and PlantingPhase have a
        /// case; in any other phase the action is just recorded and the followup runs.
        /// </summary>
        static void ExecuteContinueAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            // The action has usually already been popped from the queue by DoFollowupAction, so
            // returning here drops it without recording it.
            if (game.StopContinuing)
            {
                return;
            }
            ContinueAction ca = (ContinueAction)action;
            switch (game.GamePhase)
            {
                case GamePhase.RefillPhase:
                    throw new Exception("Shouldn't come here");

                case GamePhase.PlantingPhase:

                    //wenn wir zum ai continue ist, und er den letzten zug gemacht hat, dann menschlichen turn auswähle
                    if (!ca.playerAction && game.Placed && (game.Copy || game.Players[game.GetCurrentPlayer()].IsAI) && game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                    {

                        messageManager.InteractionPlayerTurn(game.Players[game.GetCurrentPlayer()].Id,false);
                    }
                    else if(ca.playerAction ||  !game.Players[game.GetCurrentPlayer()].HasFlowerbed())
                    {
                        // UndoContinueAction removes this GardenerPhaseAction when it is the last
                        // queue entry and puts the phase back to PlantingPhase.
                        game.GamePhase = GamePhase.GardnerPhase;
                        game.RoundDescription.EnqueuedActions.Add(new GardenerPhaseAction());
                    }
                    else
                    {
                        messageManager.InteractionPlayerTurn(game.Players[game.GetCurrentPlayer()].Id, false);
                    }
                    break;
            }
            game.PlayedActionList.Add(ca);
            if (dofollowup)
            {
                DoFollowupAction(ca, game, messageManager, dofollowup);
            }


        }
        /// <summary>
        /// Opens a turn. It normally queues a RefillPhaseAction, but once GardnerCounter is 6 the
        /// turn changes. A player without a flowerbed skips refilling and passes, and a player with
        /// one must first retract a scoring cube.
        /// </summary>
        static void ExecuteStartTurnPhaseAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            StartTurnPhaseAction startturnaction = (StartTurnPhaseAction)action;

            if (game.GamePhase != GamePhase.StartTurnPhase)
                throw new Exception("Game is not in StartTurnPhase but in " + game.GamePhase);

            // Placed is saved so that UndoStartTurnPhaseAction can restore it. The no-flowerbed
            // path below overwrites it.
            startturnaction.oldPlaced = game.Placed;

            Player player = game.Players[game.GetCurrentPlayer()];

            //Before we enter refill phase, we check if all scores are at max, if we do, we won't enter refill phase, because the gardner gets into the second withdrawal state.
            if (game.Nursery.GardnerCounter == 6)
            {
                //only re-trigger all scores are maxed if the player had no flowerbeds
                if (!player.HasFlowerbed())
                {
                    //if all players are out of flowerbeds
                    if (GameLogicController.AllPlayersHaveNoFlowerbeds(game))
                    {
                        game.PlayedActionList.Add(startturnaction);
                        GameLogicController.EndPhase(game, messageManager);
                        return;
                    }
                    game.GamePhase = GamePhase.PlantingPhase;
                    game.PlayedActionList.Add(startturnaction);
                    // Marking the turn as placed and queuing a ContinueAction makes a player
                    // without flowerbeds pass. ExecuteContinueAction sends such a player to the
                    // gardener phase because HasFlowerbed is false.
                    game.Placed = true;
                    game.RoundDescription.EnqueuedActions.Add(new ContinueAction());
                    if (dofollowup)
                    {
                        DoFollowupAction(action, game, messageManager, dofollowup);
                    }
                    return;
                }
                else
                {
                    // The retraction is queued before the RefillPhaseAction added below, so it
                    // runs first. UndoStartTurnPhaseAction removes RefillPhase and then
                    // RetractScoringCube from the end, which mirrors this order.
                    game.RoundDescription.EnqueuedActions.Add(new RetractScoringCubeAction());
                }



            }
            game.GamePhase = GamePhase.RefillPhase;
            game.RoundDescription.EnqueuedActions.Add(new RefillPhaseAction());

            game.PlayedActionList.Add(startturnaction);
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }


        /// <summary>
        /// Starts the refill step of a turn by clearing the per-turn flags Rambled and Placed after
        /// saving them for undo. When the nursery at the gardener holds one piece or none and the
        /// garden path still has pieces, a nursery refill is queued. Otherwise the phase goes
        /// straight to planting and the player is prompted.
        /// </summary>
        static void ExecuteRefillPhaseAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            RefillPhaseAction refillphaseaction = (RefillPhaseAction)action;
            if (game.GamePhase != GamePhase.RefillPhase)
                throw new Exception("Game is not in RefillPhase but in " + game.GamePhase);

            Player player = game.Players[game.GetCurrentPlayer()];

            refillphaseaction.oldRambled = game.Rambled;
            refillphaseaction.oldPlaced = game.Placed;
            game.Rambled = false;
            game.Placed = false;

            //Only if there are pieces available and gardnerpath is not empty
            List<int> pieces = NurseryController.GetPiecesFromCurrentGardnerPos(game.Nursery);
            // For example, one piece at the gardener with three on the path queues a refill. No
            // pieces with an empty path goes straight to planting.
            if (pieces.Count <= 1 && game.GardenPath.Count > 0)
            {
                game.RoundDescription.EnqueuedActions.Add(new RefillNurseryAction() { Ramble = false });
            }
            else
            {
                
                if (pieces.Count == 4)
                {
                    //no need to ask the ramble if the gardenpath is empty or we didn't do a refill
                    game.Rambled = true;
                }
                // This path records the action and waits for the player's move without calling
                // DoFollowupAction, so anything still queued stays queued.
                game.GamePhase = GamePhase.PlantingPhase;

                game.PlayedActionList.Add(refillphaseaction);
                messageManager.InteractionPlayerTurn(game.GetCurrentPlayer(),false);
                return;
            }



            game.PlayedActionList.Add(refillphaseaction);
            if (dofollowup)
            {
                DoFollowupAction(refillphaseaction, game, messageManager, dofollowup);
            }
        }



        /// <summary>
        /// Parks the advance and asks which track index to move. CompleteAdvanceScoringCubeAction
        /// applies the move once IntegerReply is set.
        /// </summary>
        static void ExecuteAdvanceScoringCubeAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var advanceaction = (AdvanceScoringCubeAction)action;

            game.RoundDescription.ActionToComplete = action;
            game.RoundDescription.ReplyType = ReplyType.Integer;
            messageManager.InteractionAdvanceScoringCube(game.Players[game.GetCurrentPlayer()].Id, advanceaction.Flowerpot, advanceaction.Amount);
        }
        /// <summary>
        /// A parked PlacePieceAction takes no reply fields here. Completing it runs the same
        /// Execute method on the parked action, and the same holds for the two wrappers below.
        /// </summary>
        static void CompletePlacePieceAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            ExecutePlacePieceAction(game.RoundDescription.ActionToComplete, game, messageManager, dofollowup);
        }
        static void CompleteRefillNurseryAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            ExecuteRefillNurseryAction(game.RoundDescription.ActionToComplete, game, messageManager, dofollowup);
        }
        static void CompleteScoreFlowerbedAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            ExecuteScoreFlowerbedAction(game.RoundDescription.ActionToComplete, game, messageManager, dofollowup);
        }
        /// <summary>
        /// Grants the award after a reply. Unlike ExecuteAwardBeehiveAction, it records the action
        /// before checking and throws when the player already holds a beehive or both tokens have
        /// been handed out.
        /// </summary>
        static void CompleteAwardBeehiveAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (AwardBeehiveAction)game.RoundDescription.ActionToComplete;
            game.PlayedActionList.Add(action);

            if (game.Players[game.GetCurrentPlayer()].Beehives > 0 || game.BeehiveTokensAwarded == 2)
            {
                throw new Exception("Can't award beehive");
            }
            else
            {
                // The first award is worth 2 and the second is worth 1. BeehiveTokensAwarded
                // counts them, and UndoAwardBeehiveAction decrements it and sets the player's
                // Beehives back to 0.
                game.Players[game.GetCurrentPlayer()].Beehives = 2 - game.BeehiveTokensAwarded;
                game.BeehiveTokensAwarded++;
                messageManager.DisplayPlayerEarnBeehive(game.Players[game.GetCurrentPlayer()].Id, game.Players[game.GetCurrentPlayer()].Beehives);
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// A player who is not eligible is passed over: the action is not recorded, so it has no
        /// undo entry, but the followup still runs.
        /// </summary>
        static void ExecuteAwardBeehiveAction(CXGActionBase executeaction, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            if (game.Players[game.GetCurrentPlayer()].Beehives == 0 && game.BeehiveTokensAwarded < 2)
            {
                game.PlayedActionList.Add(executeaction);
                game.Players[game.GetCurrentPlayer()].Beehives = 2 - game.BeehiveTokensAwarded;
                game.BeehiveTokensAwarded++;
                messageManager.DisplayPlayerEarnBeehive(game.Players[game.GetCurrentPlayer()].Id, game.Players[game.GetCurrentPlayer()].Beehives);
            }
            if (dofollowup)
            {
                DoFollowupAction(executeaction, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// Queues a scoring of the flowerbed the integer reply names, 0 or 1. The
        /// ScoreFlowerbedAction goes to the end of the queue, and UndoChoseFlowerbedToScoreAction
        /// removes it from there.
        /// </summary>
        static void CompleteChoseFlowerbedToScoreAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (ChoseFlowerbedToScoreAction)game.RoundDescription.ActionToComplete;
            action.ChosenIndex = game.RoundDescription.IntegerReply;
            game.PlayedActionList.Add(action);

            if (action.ChosenIndex > 1)
            {
                throw new Exception("Chosenindex higher than allowed");
            }
            //add a scoring action
            game.RoundDescription.EnqueuedActions.Add(new ScoreFlowerbedAction() { FlowerbedIndex = action.ChosenIndex });
            if(dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// Parks the choice and asks for an integer flowerbed index, which
        /// CompleteChoseFlowerbedToScoreAction reads.
        /// </summary>
        static void ExecuteChoseFlowerbedToScoreAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            game.RoundDescription.ActionToComplete = action;
            game.RoundDescription.ReplyType = ReplyType.Integer;
            messageManager.InteractionChooseFlowerbedToScore(game.Players[game.GetCurrentPlayer()].Id);

        }





        /// <summary>
        /// Drives the action chain. It clears any parked action, appends the action's
        /// FollowUpActions to the queue, then pops the queue's first entry and runs it through
        /// CheckAndExecuteAction. That action normally calls back here, so a run of actions that
        /// need no input executes as nested calls until one parks itself for a reply or the queue
        /// is empty.
        /// </summary>
        public static void DoFollowupAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            // Setting StopContinuing halts the whole chain, including any recursive calls already
            // in progress.
            if(game.StopContinuing)
            {
                return;
            }
            // Clearing the parked action here means that a stale reply cannot complete an earlier
            // action once the chain has moved on.
            game.RoundDescription.ActionToComplete = null;
            if (action.FollowUpActions != null && action.FollowUpActions.Count > 0)
            {
                foreach (CXGActionBase fua in action.FollowUpActions)
                {
                    game.RoundDescription.EnqueuedActions.Add(fua);
                }
            }

            //after enqueueing them continue
            if (game.Players[game.GetCurrentPlayer()] != null && game.RoundDescription.EnqueuedActions.Count > 0)
            {
                CXGActionBase pendingaction = game.RoundDescription.EnqueuedActions.First();
                game.RoundDescription.EnqueuedActions.RemoveAt(0);
                // In a copy game every popped action is marked wasEnqueued. The Undo methods then
                // insert it back at the queue front, so undoing it restores the queue as it was
                // before this pop.
                pendingaction.wasEnqueued = game.Copy;
                CheckAndExecuteAction(pendingaction, game, messageManager,dofollowup);
            }
            else if (game.Players[game.GetCurrentPlayer()] != null && game.GamePhase!= GamePhase.ScoringPhase)
            {
                game.RoundDescription.Clear();
                // Because && binds tighter than ||, a copy game always gets the automatic
                // ContinueAction. A non-copy game gets it only for an AI player when dofollowup is
                // false.
                if(game.Copy || game.Players[game.GetCurrentPlayer()].IsAI && !dofollowup)
                {
                    game.RoundDescription.EnqueuedActions.Add(new ContinueAction() { playerAction = false });
                    //after adding the move return to this point
                    DoFollowupAction(action, game, messageManager, dofollowup);
                }
                else
                {
                    // For an AI player, or when AlwaysAI is set, the prompt depends on Placed: end
                    // the turn after a placement, otherwise take the turn. For any other player
                    // nothing is sent from here.
                    if (game.Players[game.GetCurrentPlayer()].IsAI || BaseLogic.AI.AlwaysAIBridge.AlwaysAI)
                    {
                        if (game.Placed)
                        {
                            messageManager.InteractionPlayerEndTurn(game.GetCurrentPlayer());
                        }
                        else
                        {
                            messageManager.InteractionPlayerTurn(game.GetCurrentPlayer(),false);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Applies the yes or no reply to a parked option. An accepted option puts its wrapped
        /// action at the front of the queue, so it runs next, ahead of anything already waiting.
        /// </summary>
        static void CompleteOptionalAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (OptionalAction)game.RoundDescription.ActionToComplete;
            action.accepted = game.RoundDescription.BooleanReply;
            
            game.PlayedActionList.Add(action);
            if (action.accepted)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action.Action);
            }

            if(dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// Parks the option and asks for a boolean reply.
        /// </summary>
        static void ExecuteOptionalAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            game.RoundDescription.ActionToComplete = action;
            game.RoundDescription.ReplyType = ReplyType.Boolean;
            messageManager.InteractionOptional(game.Players[game.GetCurrentPlayer()].Id);
        }

        /// <summary>
        /// Places a cat on the cell the reply names, in flowerbed 0 or 1. The cat costs one of the
        /// player's cats and marks the turn as rambled. The action is recorded before the checks,
        /// so a refused placement still appears in PlayedActionList.
        /// </summary>
        static void CompletePlaceCatAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (PlaceCatAction)game.RoundDescription.ActionToComplete;

            action.ChosenFlowerbedIndex = game.RoundDescription.FlowerbedIndexReply;
            action.ChosenCoordinate = game.RoundDescription.CoordinateReply;

            game.PlayedActionList.Add(action);
            if (action.ChosenFlowerbedIndex > 1 || action.ChosenFlowerbedIndex<0)
                throw new Exception("Flowerbedindex is too high");

            if (game.Players[game.GetCurrentPlayer()].Cats <= 0)
            {
                throw new Exception("Player has no cats");
            }
            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.ChosenFlowerbedIndex]];
            // The cell must be free. UndoPlaceCatAction clears it again with XOR, which only
            // reverses this OR because the bit was zero beforehand.
            if (FlowerbedController.CanPlaceSinglePiece(flowerbed, action.ChosenCoordinate) == false)
            {
                throw new Exception("Can't place the cat because the spot is already taken");
            }




            action.oldRambled = game.Rambled;
            // A placed cat sets Rambled, and ExecuteRambleAction throws once Rambled is true, so a
            // player cannot ramble after placing a cat.
            game.Rambled = true;

            var bb = new BB5x5(action.ChosenCoordinate);
            flowerbed.OccupiedBB = flowerbed.OccupiedBB | bb;
            flowerbed.PlacedCatsBB = flowerbed.PlacedCatsBB | bb;

            game.Players[game.GetCurrentPlayer()].Cats -= 1;

            messageManager.DisplayPlaceCat(game.Players[game.GetCurrentPlayer()].Id, action.ChosenCoordinate, action.ChosenFlowerbedIndex);

            game.Players[game.GetCurrentPlayer()].Stats.PlacedCats += 1;
            if(FlowerbedController.CheckIfFlowerbedIsFilled(flowerbed))
            {
                // A flowerbed that this cat fills is scored before anything already queued.
                // UndoPlaceCatAction looks for that ScoreFlowerbedAction at the front of the
                // queue.
                game.RoundDescription.EnqueuedActions.Insert(0, new ScoreFlowerbedAction() { FlowerbedIndex = action.ChosenFlowerbedIndex });
                
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// A player with a flowerbed is asked for a cell. A player without one loses the cat
        /// unplaced, and ChosenFlowerbedIndex -1 tells UndoPlaceCatAction to give the cat back
        /// without touching any board.
        /// </summary>
        static void ExecutePlaceCatAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var cataction = (PlaceCatAction)action;

            if (game.Players[game.GetCurrentPlayer()].HasFlowerbed())
            {
                game.RoundDescription.ActionToComplete = cataction;
                game.RoundDescription.ReplyType = ReplyType.Coordinate;
                messageManager.InteractionPlaceCat(game.Players[game.GetCurrentPlayer()].Id);
            }
            else
            {
                cataction.ChosenFlowerbedIndex = -1;
                game.Players[game.GetCurrentPlayer()].Cats -= 1;
                game.PlayedActionList.Add(cataction);
                if (dofollowup)
                {
                    DoFollowupAction(cataction, game, messageManager, dofollowup);
                }
            }
        }

        /// <summary>
        /// Places a flowerpot on the cell the reply names. It follows the same rules and order as
        /// the cat placement, except that no cat is spent and PlacedFlowerpotsCount rises by one.
        /// The exception message about the cat is shared text, and the check is on the pot's cell.
        /// </summary>
        static void CompletePlaceFlowerpotAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (PlaceFlowerpotAction)game.RoundDescription.ActionToComplete;
            action.ChosenFlowerbedIndex = game.RoundDescription.FlowerbedIndexReply;
            action.ChosenCoordinate = game.RoundDescription.CoordinateReply;

            game.PlayedActionList.Add(action);
            if (action.ChosenFlowerbedIndex > 1 || action.ChosenFlowerbedIndex < 0)
                throw new Exception("Flowerbedindex is too high");
            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.ChosenFlowerbedIndex]];
            if (FlowerbedController.CanPlaceSinglePiece(flowerbed, action.ChosenCoordinate) == false)
            {
                throw new Exception("Can't place the cat because the spot is already taken");
            }



            action.oldRambled = game.Rambled;
            // Only the turn's own pot sets Rambled and Placed. A bonus pot earned from the scoring
            // tracks leaves the turn state as it was.
            if (!action.bonusPot)
            {
                game.Rambled = true;
                game.Placed = true;
            }

            var bb = new BB5x5(action.ChosenCoordinate);
            flowerbed.OccupiedBB = flowerbed.OccupiedBB | bb;
            flowerbed.PlacedFlowerpotsBB = flowerbed.PlacedFlowerpotsBB | bb;
            flowerbed.PlacedFlowerpotsCount++;
            game.Players[game.GetCurrentPlayer()].Stats.PlacedPots += 1;
            messageManager.DisplayPlaceFlowerpot(game.Players[game.GetCurrentPlayer()].Id, action.ChosenCoordinate, action.ChosenFlowerbedIndex);
            if (FlowerbedController.CheckIfFlowerbedIsFilled(flowerbed))
            {
                // As with a cat, a flowerbed filled by this pot is scored at the front of the
                // queue, where UndoPlaceFlowerpotAction looks for it.
                game.RoundDescription.EnqueuedActions.Insert(0, new ScoreFlowerbedAction() { FlowerbedIndex = action.ChosenFlowerbedIndex });

            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// Without a flowerbed the pot is passed over and not recorded, so there is nothing for an
        /// undo to reverse.
        /// </summary>
        static void ExecutePlaceFlowerpotAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            if (game.Players[game.GetCurrentPlayer()].HasFlowerbed())
            {
                game.RoundDescription.ActionToComplete = action;
                game.RoundDescription.ReplyType = ReplyType.Coordinate;
                messageManager.InteractionPlaceFlowerpot(game.Players[game.GetCurrentPlayer()].Id);
            }
            else
            {
                //don't think that this state should even happen....
                if(dofollowup)
                {
                    DoFollowupAction(action, game, messageManager, dofollowup);
                }
            }
        }

        /// <summary>
        /// Places a nursery piece into one of the player's flowerbeds. This is allowed once per
        /// turn, only for a piece currently reachable from the gardener's position, and only when
        /// nothing but a single ContinueAction is queued. Placing replaces that pending continue.
        /// </summary>
        static void ExecutePlacePieceAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            //Eine Art continue;
            if(game.RoundDescription.EnqueuedActions.Count>0)
            {
                if(game.RoundDescription.EnqueuedActions.Count == 1 && game.RoundDescription.EnqueuedActions[0].Type == ActionType.ContinueAction)
                {
                    game.RoundDescription.EnqueuedActions.Clear();
                }
                else
                {
                    throw new Exception("Nothing should be pending");
                }
            }


            PlacePieceAction placeaction = (PlacePieceAction)action;
            if (game.Placed)
                throw new Exception("Already placed this round");
            if (NurseryController.GetPiecesFromCurrentGardnerPos(game.Nursery).Contains(placeaction.PieceId) == false)
                throw new Exception("Cant place a piece you don't have access to");


            Piece piece = game.AllPieces[placeaction.PieceId];
            // The piece is reset and then turned Orientation times clockwise before an optional
            // flip. For example, Orientation 3 with Flipped true gives three quarter turns and
            // then a flip. UndoPlacePieceAction throws if the piece's Orientation or Flipped
            // differs from the action's at undo time.
            PieceController.ResetOrientation(piece);
            for (short i = 0; i < placeaction.Orientation; i++)
            {
                PieceController.TurnClockwise(piece);
            }
            if (placeaction.Flipped)
            {
                PieceController.Flip(piece);
            }

            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[placeaction.FlowerbedIndex]];
            FlowerbedController.PlacePiece(flowerbed, piece, placeaction.StartCoordinate);
            // Rambled is saved before being set, so that the undo can tell whether the player had
            // already rambled this turn.
            placeaction.RambledPrior = game.Rambled;
            game.PlayedActionList.Add(placeaction);
            game.Rambled = true;

            game.Placed = true;
            // The nursery cell becomes -1. That is the empty marker that
            // ExecuteRefillNurseryAction fills and UndoPlacePieceAction overwrites with the piece
            // id.
            game.Nursery.Pieces[placeaction.NurseryCoordinate.X, placeaction.NurseryCoordinate.Y] = -1;
            flowerbed.PlacedFlowerpotsCount += piece.Flowerpots;
            flowerbed.PlacedPlantCoversCount += piece.PlantCovers;

            messageManager.DisplayPlaceFlowerTile(game.Players[game.GetCurrentPlayer()].Id, placeaction.PieceId, placeaction.Orientation,placeaction.Flipped, placeaction.StartCoordinate, placeaction.FlowerbedIndex);

            if (FlowerbedController.CheckIfFlowerbedIsFilled(flowerbed))
            {
                // Unlike a cat or pot, a filled flowerbed here is scored from the end of the
                // queue. This path began with an empty queue, and UndoPlacePieceAction removes the
                // entry from the end.
                game.RoundDescription.EnqueuedActions.Add(new ScoreFlowerbedAction() { FlowerbedIndex = placeaction.FlowerbedIndex });
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// Applies the ramble answer. Yes spends a cat and queues a nursery refill marked as a
        /// ramble. No goes to planting and prompts the player. UndoRambleAction returns the phase
        /// according to DidRamble.
        /// </summary>
        static void CompleteRambleAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (RambleAction)game.RoundDescription.ActionToComplete;

            action.DidRamble = game.RoundDescription.BooleanReply;
            game.PlayedActionList.Add(action);
            if (action.DidRamble)
            {
                if (game.Players[game.GetCurrentPlayer()].Cats <= 0)
                    throw new Exception("Player has no more cats to ramble!");
                game.Players[game.GetCurrentPlayer()].Cats -= 1;
                messageManager.DisplaySpendCat(game.Players[game.GetCurrentPlayer()].Id);
                game.RoundDescription.EnqueuedActions.Add(new RefillNurseryAction() {Ramble=true });
            }
            else
            {
                game.GamePhase = GamePhase.PlantingPhase;
                messageManager.InteractionPlayerTurn(game.GetCurrentPlayer(),false);
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// A direct ramble without a question. DidRamble is set and the action recorded before the
        /// checks, which allow one ramble per turn and require at least one cat.
        /// </summary>
        static void ExecuteRambleAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var rambleaction = (RambleAction)action;

            rambleaction.DidRamble = true;
            game.PlayedActionList.Add(rambleaction);

            // Rambled is also set by placing a piece, a cat or the turn's pot, and by a refill
            // phase that found four pieces. Any of these blocks rambling.
            if (game.Rambled)
                throw new Exception("Already rambled or placed a piece");
            if (game.Players[game.GetCurrentPlayer()].Cats <= 0)
                throw new Exception("Player has no more cats to ramble!");
            game.Players[game.GetCurrentPlayer()].Cats -= 1;
            game.Rambled = true;
            messageManager.DisplaySpendCat(game.Players[game.GetCurrentPlayer()].Id);
            game.RoundDescription.EnqueuedActions.Add(new RefillNurseryAction() {Ramble=true });

            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// Swaps out a scored flowerbed and adds its pieces back to the garden path in the order
        /// the reply gives. A full copy of the flowerbed is archived first, so that
        /// UndoRefillGardenPathAction can rebuild it.
        /// </summary>
        static void CompleteRefillGardenPathAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (RefillGardenPathAction)game.RoundDescription.ActionToComplete;

            action.FlowerbedIndex = game.RoundDescription.FlowerbedIndexReply;
            action.FlowerbedId = game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex];
            var flowerbed = game.AllFlowerbeds[action.FlowerbedId];
            if (action.fullFlowerbedArchive == null)
            {
                action.fullFlowerbedArchive = new Flowerbed();
            }
            flowerbed.ValueCopy(action.fullFlowerbedArchive);


            game.PlayedActionList.Add(action);
            int oldflowerbedid = flowerbed.Id;
            int newflowerbedid = game.CentralFlowerBed;
            // Below counter 6 the scored flowerbed is reset on its other side and swapped with the
            // central one. For example, a slot holding 7 with CentralFlowerBed 3 ends with the
            // slot at 3 and the centre at 7. From 6 on, the slot is emptied to -1 instead.
            if (game.Nursery.GardnerCounter < 6)
            {
                FlowerbedController.InitializeFlowerbed(flowerbed, !flowerbed.Darkside);
                game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex] = newflowerbedid; game.CentralFlowerBed = oldflowerbedid;
            }
            else
            {
                game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex] = newflowerbedid = -1;//discard
            }
            messageManager.DisplayChangeFlowerbeds(game.Players[game.GetCurrentPlayer()].Id, oldflowerbedid, newflowerbedid);

            // The reply's ids go to the end of the path. The undo removes as many entries from the
            // end as the archived flowerbed held pieces, so the reply must contain exactly those
            // pieces.
            game.GardenPath.AddRange(game.RoundDescription.IntegerArrayReply);
            messageManager.DisplayRefillGardenPath(game.RoundDescription.IntegerArrayReply, action.FlowerbedIndex);

            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }
        /// <summary>
        /// Lists the pieces that the flowerbed hands back and parks the action for an integer-array
        /// reply. That reply fixes the order in which the pieces join the garden path.
        /// </summary>
        static void ExecuteRefillGardenPathAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var refillaction = (RefillGardenPathAction)action;

            List<int> pieces = FlowerbedController.GetPiecesToReturn(game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[refillaction.FlowerbedIndex]]);
            game.RoundDescription.ActionToComplete = refillaction;
            game.RoundDescription.ReplyType = ReplyType.IntegerArray;
            messageManager.InteractionRefillGardenPath(game.Players[game.GetCurrentPlayer()].Id, pieces.ToArray(), refillaction.FlowerbedIndex);

        }

        /// <summary>
        /// Fills each empty (-1) nursery cell at the gardener's coordinates from the front of the
        /// garden path, in coordinate order. It stops filling once the path runs out. It always
        /// ends in PlantingPhase with a turn prompt and does not call DoFollowupAction.
        /// </summary>
        static void ExecuteRefillNurseryAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var refillaction = (RefillNurseryAction)action;
            List<Coordinate> coords = NurseryController.GetCoordinatesFromCurrentGardner(game.Nursery.GardnerPos);
            List<int> refilledpieces = new List<int>();
            refillaction.PlacedPieces = new List<PieceCoordinateTuple>();
            //Gardnerpath can be empty, then we simply don't do anything
            for (int i = 0; i < coords.Count; i++)
            {
                //only if garden path is not empty
                if (game.Nursery.Pieces[coords[i].X, coords[i].Y] == -1 && game.GardenPath.Count > 0)
                {

                    game.Nursery.Pieces[coords[i].X, coords[i].Y] = game.GardenPath[0];
                    refilledpieces.Add(game.GardenPath[0]);

                    //piece must be reset whenever it's placed in Nursery
                    PieceController.ResetOrientation(game.AllPieces[game.GardenPath[0]]);
                    // Each fill is recorded with a copied coordinate, so that
                    // UndoRefillNurseryAction can send the pieces back to the path front in their
                    // original order.
                    refillaction.PlacedPieces.Add(new PieceCoordinateTuple() { PieceId = game.GardenPath[0], Coordinate = new Coordinate() {X = coords[i].X, Y = coords[i].Y } });
                    game.GardenPath.RemoveAt(0);
                }
            }

            game.PlayedActionList.Add(action);
            messageManager.DisplayRefillNursery(coords, refilledpieces, refillaction.Ramble);
            game.GamePhase = GamePhase.PlantingPhase;
            messageManager.InteractionPlayerTurn(game.GetCurrentPlayer(),false);

        }


        /// <summary>
        /// Completes a retraction in up to two steps. When IntegerReply is -1, the boolean reply
        /// has only chosen between the flowerpot and plant-cover tracks: the method asks for an
        /// index and returns without recording. The next call, with a real index, moves the cube.
        /// </summary>
        static void CompleteRetractScoringCubeAction(Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var action = (RetractScoringCubeAction)game.RoundDescription.ActionToComplete;
            action.Flowerpot = game.RoundDescription.BooleanReply;
            if (game.RoundDescription.IntegerReply == -1)
            {
                game.RoundDescription.ReplyType = ReplyType.Integer;
                messageManager.InteractionRetractScoringCube(game.Players[game.GetCurrentPlayer()].Id, action.Flowerpot, action.Amount);
                return;
            }

            // From here the reply must name a track 0 to 2. The action is recorded before the
            // range check.
            action.ChosenIndex = game.RoundDescription.IntegerReply;
            game.PlayedActionList.Add(action);

            if (action.ChosenIndex > 2 || action.ChosenIndex < 0)
            {
                throw new Exception("Chosenindex is illegal");
            }
            if (action.Flowerpot)
            {
                var oldval = game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex];
                if (oldval < 2)
                {
                    throw new Exception("Must be able to move scorer down 2!");
                }
                if (action.Amount != 2)
                {
                    throw new Exception("Flowerpots must be moved 2");
                }

                // A flowerpot cube drops by exactly 2, except that one at the top drops only to
                // 15. For example, 10 becomes 8 and 16 becomes 15. The displayed delta is
                // negative.
                int newval = oldval == 16 ? 15 : oldval - action.Amount;

                game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex] = newval;
                messageManager.DisplayRetractScoringCube(game.Players[game.GetCurrentPlayer()].Id, true, action.ChosenIndex, newval - oldval);
            }
            else
            {
                var oldval = game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex];
                if (oldval < 1)
                {
                    throw new Exception("Must be able to move scorer down 1!");
                }
                if (action.Amount != 1)
                {
                    throw new Exception("Plant covers must be moved 1");
                }

                // A plant-cover cube drops by exactly 1, so an old value of at least 1 keeps it at
                // 0 or above.
                int newval = oldval - action.Amount;
                game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex] = newval;
                messageManager.DisplayRetractScoringCube(game.Players[game.GetCurrentPlayer()].Id, false, action.ChosenIndex, newval - oldval);
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// Prepares the retraction that a turn starting at gardener counter 6 requires. It asks the
        /// player for the track kind only when both kinds are allowed. With no allowed kind it
        /// skips ahead without recording, and DoFollowupAction clears the parked action.
        /// </summary>
        static void ExecuteRetractScoringCubeAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var retractaction = (RetractScoringCubeAction)action;


            game.RoundDescription.ActionToComplete = action;
            var possibletargets = game.Players[game.GetCurrentPlayer()].ListOfAllowedScoreTracksToRetract();

            var count = possibletargets.Count();
            // With one allowed kind, that kind is pre-filled into BooleanReply and onto the
            // action, so the player is only asked for the index.
            if (count == 1)
            {
                //automatically retract this one

                game.RoundDescription.ReplyType = ReplyType.Integer;
                game.RoundDescription.BooleanReply = possibletargets[0];
                retractaction.Flowerpot = possibletargets[0];
                messageManager.InteractionRetractScoringCube(game.Players[game.GetCurrentPlayer()].Id, retractaction.Flowerpot, retractaction.Amount);
                return;

            }
            // Two allowed kinds: IntegerReply -1 marks the first of two steps for
            // CompleteRetractScoringCubeAction and UndoRetractScoringCubeAction, and the player
            // answers the kind through a turn prompt flagged true.
            if (count == 2)
            {
                //this state can only happen when scorer are above the top and new types are tried to retract
                game.RoundDescription.IntegerReply = -1;
                game.RoundDescription.ReplyType = ReplyType.Boolean;

                messageManager.InteractionPlayerTurn(game.Players[game.GetCurrentPlayer()].Id,true);
                return;

            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }

        /// <summary>
        /// Scores a filled flowerbed. A garden-path refill for that bed goes to the front of the
        /// queue, and one scoring-track advance for each kind that scored goes to the end. Each
        /// advance is queued only when its count is positive and that kind's tracks are not all at
        /// the top.
        /// </summary>
        static void ExecuteScoreFlowerbedAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            var scoreaction = (ScoreFlowerbedAction)action;
            game.PlayedActionList.Add(scoreaction);
            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[scoreaction.FlowerbedIndex]];

            if (FlowerbedController.CheckIfFlowerbedIsFilled(flowerbed) == false)
            {
                throw new Exception("Chosen flowerbed is not filled");
            }



            game.Players[game.GetCurrentPlayer()].Stats.CompletedFlowerbeds += 1;

            int fccount = 0, pccount = 0;

            // fccount and pccount receive the bed's flowerpot and plant-cover scores. Their values
            // become the Amount of each queued advance.
            FlowerbedController.GetScores(flowerbed, ref fccount, ref pccount);
            game.RoundDescription.EnqueuedActions.Insert(0, new RefillGardenPathAction() { FlowerbedIndex = scoreaction.FlowerbedIndex });
            // CompleteRefillGardenPathAction reads FlowerbedIndexReply. Setting it here means the
            // refill finds this bed's index when it is completed.
            game.RoundDescription.FlowerbedIndexReply = scoreaction.FlowerbedIndex;


            //only if the scorer  and the flowerbed contribute score and they are not allready maxed out
            if (fccount > 0 && game.Players[game.GetCurrentPlayer()].allScorersMaxed(true) == false)
            {
                game.RoundDescription.EnqueuedActions.Add(new AdvanceScoringCubeAction() { Amount = fccount, Flowerpot = true });
            }
            if (pccount > 0 && game.Players[game.GetCurrentPlayer()].allScorersMaxed(false) == false)
            {
                game.RoundDescription.EnqueuedActions.Add(new AdvanceScoringCubeAction() { Amount = pccount, Flowerpot = false });
            }
            if (dofollowup)
            {
                DoFollowupAction(action, game, messageManager, dofollowup);
            }
        }


        /// <summary>
        /// Reverses a scoring-cube advance. It first drops the entries the advance appended,
        /// popping them from the end in reverse order, and then writes the saved level back to the
        /// chosen track. dontReEnqueue suppresses re-queuing the action even when wasEnqueued is
        /// set.
        /// </summary>
        public static void UndoAdvanceScoringCubeAction(Game game, ICXGMessageManager messageManager, AdvanceScoringCubeAction action, bool dontReEnqueue)
        {

            if (action.wasEnqueued && !dontReEnqueue)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            // Only the cat count is reduced. A PlaceCatAction is removed only when it is still the
            // last entry, which it is when the advance queued one.
            if (action.CatAwarded)
            {
                game.Players[game.GetCurrentPlayer()].Cats--;
                if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.PlaceCat)
                {
                    game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
                }
            }
            //flowerpot might be on top
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.PlaceFlowerpot)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.AwardBeehive)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }
            // Writing OldScorerLevel back also undoes any clamping at the top, since the saved
            // level is exact.
            if (action.Flowerpot)
            {

                game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex] = action.OldScorerLevel;
            }
            else
            {
                game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex] = action.OldScorerLevel;
            }
        }


        /// <summary>
        /// Takes back a beehive. The player's Beehives must be nonzero and is set to 0, and the
        /// global token count drops by one so that the next award is worth the same again.
        /// </summary>
        public static void UndoAwardBeehiveAction(Game game, AI.AIMessageManager messageManager, AwardBeehiveAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            if (game.Players[game.GetCurrentPlayer()].Beehives == 0)
                throw new Exception("No beehive to undo!");
            game.Players[game.GetCurrentPlayer()].Beehives = 0;
            game.BeehiveTokensAwarded--;
        }

        /// <summary>
        /// Removes the ScoreFlowerbedAction that the choice queued. The last queue entry must be
        /// that scoring action, or the method throws.
        /// </summary>
        public static void UndoChoseFlowerbedToScoreAction(Game game, ICXGMessageManager messageManager, ChoseFlowerbedToScoreAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            //remove execueting score via this method
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type != ActionType.ScoreFlowerbed)
            {
                throw new Exception("Wrong action type in queue");

            }
            game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);


        }

        /// <summary>
        /// Restores the gardener's position and counter, the previous player, and any flowerbeds
        /// cleared when the counter reached 6. GameEnded is reset in both branches. Only a step
        /// that did not end the game queued a StartTurnPhaseAction, and that entry must be the last
        /// one on the queue.
        /// </summary>
        public static void UndoGardenerPhaseAction(Game game, ICXGMessageManager messageManager, GardenerPhaseAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }

            //if the game ended  we don't put new stuff in the queue.
            if(game.MetaGameInfos.GameEnded && game.Nursery.GardnerPos == game.Nursery.GardnerTurnPos)
            {
                game.MetaGameInfos.GameEnded = false;
            }
            else
            {
                game.MetaGameInfos.GameEnded = false;
                if (game.RoundDescription.EnqueuedActions.Last().Type != ActionType.StartTurnPhase)
                {
                    throw new Exception("wrong action type in queue");

                }
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }
            game.GamePhase = GamePhase.GardnerPhase;

            game.Nursery.GardnerCounter = action.oldGardnerCounter;
            game.Nursery.GardnerPos = action.oldGardnerPos;
            // GetPriorPlayer is called with the player current after the step, which reverses the
            // hand-over made at the start of ExecuteGardenerPhaseAction.
            game.SetCurrentPlayer(GameLogicController.GetPriorPlayer(game, game.Players[game.GetCurrentPlayer()].Id));

            // Cleared ids are handed back to -1 slots in the same player-then-slot order used when
            // clearing, consuming ClearedFlowerbeds from the front. The list is therefore empty
            // afterwards.
            if (action.ClearedFlowerbeds != null && action.ClearedFlowerbeds.Count > 0)
            {
                //go through all players
                foreach (KeyValuePair<Guid, Player> pairs in game.Players)
                {
                    //go through all flowerbeds
                    for (int j = 0; j < 2; j++)
                    {
                        if (pairs.Value.FlowerbedsIds[j] == -1)
                        {
                            pairs.Value.FlowerbedsIds[j] = action.ClearedFlowerbeds[0];
                            action.ClearedFlowerbeds.RemoveAt(0);
                        }
                    }
                }
            }
        }
        public static void UndoOptionalAction(Game game, ICXGMessageManager messageManager, OptionalAction action)
        {
            if(action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            // An accepted option inserted its wrapped action at the front of the queue, behind
            // this action when it was put back, and that entry is removed here. A declined option
            // queued nothing.
            if (action.accepted)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(action.wasEnqueued ? 1 : 0);
            }
        }

        /// <summary>
        /// Reverses a cat placement or discard. The front ScoreFlowerbedAction is removed before
        /// the action is put back at the front; in the other order the front entry would be the cat
        /// action itself. The cat is returned in both cases.
        /// </summary>
        public static void UndoPlaceCatAction(Game game, ICXGMessageManager messageManager, PlaceCatAction action)
        {
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.First().Type == ActionType.ScoreFlowerbed)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(0);
            }
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            // Index -1 marks a cat discarded without a flowerbed, so there is no cell or Rambled
            // flag to restore.
            if (action.ChosenFlowerbedIndex > -1)
            {
                Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.ChosenFlowerbedIndex]];
                game.Rambled = action.oldRambled;
                var bb = new BB5x5(action.ChosenCoordinate);
                flowerbed.OccupiedBB = flowerbed.OccupiedBB ^ bb;
                flowerbed.PlacedCatsBB = flowerbed.PlacedCatsBB ^ bb;
            }

            game.Players[game.GetCurrentPlayer()].Cats += 1;
        }


        /// <summary>
        /// Reverses a flowerpot placement in the same order as the cat undo. It clears the pot's
        /// bit from both boards and lowers PlacedFlowerpotsCount by one.
        /// </summary>
        public static void UndoPlaceFlowerpotAction(Game game, ICXGMessageManager messageManager, PlaceFlowerpotAction action)
        {
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.First().Type == ActionType.ScoreFlowerbed)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(0);
            }
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }

            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.ChosenFlowerbedIndex]];
            game.Rambled = action.oldRambled;
            // A bonus pot never set Placed, so only the turn's own pot clears it.
            if (!action.bonusPot)
                game.Placed = false;
            var bb = new BB5x5(action.ChosenCoordinate);
            flowerbed.OccupiedBB = flowerbed.OccupiedBB ^ bb;
            flowerbed.PlacedFlowerpotsBB = flowerbed.PlacedFlowerpotsBB ^ bb;
            flowerbed.PlacedFlowerpotsCount--;
        }

        /// <summary>
        /// Reverses a piece placement by removing the appended scoring entry, taking the piece out
        /// of the flowerbed, resetting it, and putting it back in its nursery cell. The per-turn
        /// flags are restored as well. The piece's orientation must still match what the action
        /// recorded.
        /// </summary>
        public static void UndoPlacePieceAction(Game game, ICXGMessageManager messageManager, PlacePieceAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }

            // ExecutePlacePieceAction appended its scoring action to the end, so it is removed
            // from the end.
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.ScoreFlowerbed)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }

            Piece piece = game.AllPieces[action.PieceId];
            if (piece.Orientation != action.Orientation || piece.Flipped != action.Flipped)
            {
                throw new Exception("Piece has changed since placement!");
            }
            Flowerbed flowerbed = game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex]];
            FlowerbedController.UndoPlacePiece(flowerbed, piece, action.StartCoordinate);
            PieceController.ResetOrientation(piece);
            game.Rambled = action.RambledPrior;
            game.Placed = false;
            game.Nursery.Pieces[action.NurseryCoordinate.X, action.NurseryCoordinate.Y] = piece.ID;
            flowerbed.PlacedFlowerpotsCount -= piece.Flowerpots;
            flowerbed.PlacedPlantCoversCount -= piece.PlantCovers;

        }
        /// <summary>
        /// Reverses a ramble. Rambled is cleared whatever the answer was. A yes returns the cat and
        /// removes the queued nursery refill, which must be the last entry. A no returns the phase
        /// to refill.
        /// </summary>
        public static void UndoRambleAction(Game game, AI.AIMessageManager messageManager, RambleAction action)
        {
            game.Rambled = false;
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }

            if (action.DidRamble)
            {
                //give back the spent cat
                game.Players[game.GetCurrentPlayer()].Cats += 1;
                if (game.RoundDescription.EnqueuedActions.Last().Type != ActionType.RefillNursery)
                    throw new Exception("Wrong type of action at end");
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
                game.GamePhase = GamePhase.PlantingPhase;
            }
            else
            {
                game.GamePhase = GamePhase.RefillPhase;
            }
        }

        /// <summary>
        /// Reverses a garden-path refill. It removes the returned pieces from the end of the path,
        /// gives the player back the scored flowerbed, restores each archived piece's orientation,
        /// and rebuilds the flowerbed from the archive. The restored flowerbed must be filled
        /// again.
        /// </summary>
        public static void UndoRefillGardenPathAction(Game game, ICXGMessageManager messageManager, RefillGardenPathAction action, bool dontReEnqueue)
        {
            if (action.wasEnqueued && !dontReEnqueue)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            int count = action.fullFlowerbedArchive.PieceTuples.Count();
            //could be a card from before the flowerbed clearing so we don't have to revert anything
            game.GardenPath.RemoveRange(game.GardenPath.Count - count, count);
            // Below counter 6 the slot now holds the bed swapped in from the centre. It must be
            // empty, or the method throws, and it is made central again before the old id goes
            // back into the slot.
            if (game.Nursery.GardnerCounter < 6)
            {
                if (game.AllFlowerbeds[game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex]].OccupiedBB.bb != 0)
                {
                    throw new Exception("Returning flowerbed that's not empty");
                }
                game.CentralFlowerBed = game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex];
            }
            game.Players[game.GetCurrentPlayer()].FlowerbedsIds[action.FlowerbedIndex] = action.FlowerbedId;

            Flowerbed prevflowerbed = game.AllFlowerbeds[action.FlowerbedId];

            //restore the orientation of the pieces in the archived flowerbed
            foreach (PieceCoordinateTuple pct in action.fullFlowerbedArchive.PieceTuples)
            {
                //when crow ends, we simply return cards from garden pathes that are not missing, even if they lie in teh flowerbed whose previous version we save.

                game.AllPieces[pct.PieceId].Orientation = pct.Orientation;
                game.AllPieces[pct.PieceId].Flipped = pct.Flipped;
            }
            // Only below counter 6 was the flowerbed object reset, so only then is its archived
            // content copied back. A discarded bed kept its content.
            if (game.Nursery.GardnerCounter < 6)
            {
                action.fullFlowerbedArchive.ValueCopy(prevflowerbed);
            }
			
            if (FlowerbedController.CheckIfFlowerbedIsFilled(prevflowerbed) == false)
            {
                throw new Exception("Flowerbed is not filled");
            }

        }

        /// <summary>
        /// Walking PlacedPieces backwards while inserting at the path front restores the original
        /// path order. For example, refills A then B from a path A, B, C give back A, B, C. The
        /// cells go back to -1, and the list is emptied.
        /// </summary>
        public static void UndoRefillNurseryAction(Game game, ICXGMessageManager messageManager, RefillNurseryAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            for (int i = action.PlacedPieces.Count - 1; i >= 0; i--)
            {
                game.GardenPath.Insert(0, action.PlacedPieces[i].PieceId);
                game.Nursery.Pieces[action.PlacedPieces[i].Coordinate.X, action.PlacedPieces[i].Coordinate.Y] = -1;
                action.PlacedPieces.RemoveAt(i);
            }
            game.GamePhase = GamePhase.RefillPhase;
        }

        /// <summary>
        /// Undoes only the move to the gardener phase. If a GardenerPhaseAction is the last entry,
        /// it is removed and the phase goes back to planting. The action itself is not put back on
        /// the queue.
        /// </summary>
        public static void UndoContinueAction(Game game, ICXGMessageManager messageManager, ContinueAction action)
        {


            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.GardenerPhase)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
                game.GamePhase = GamePhase.PlantingPhase;
            }

        }


        /// <summary>
        /// Removes RefillPhase and then RetractScoringCube from the end, mirroring the order
        /// ExecuteStartTurnPhaseAction queued them, and restores the saved Placed flag.
        /// </summary>
        public static void UndoStartTurnPhaseAction(Game game, ICXGMessageManager messageManager, StartTurnPhaseAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.RefillPhase)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.RetractScoringCube)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }



            game.GamePhase = GamePhase.StartTurnPhase;
            game.Placed = action.oldPlaced;
        }

        /// <summary>
        /// Removes a queued nursery refill if it is the last entry and restores the phase and both
        /// per-turn flags saved when the refill phase began.
        /// </summary>
        public static void UndoRefillPhaseAction(Game game, ICXGMessageManager messageManager, RefillPhaseAction action)
        {
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            if (game.RoundDescription.EnqueuedActions.Count > 0 && game.RoundDescription.EnqueuedActions.Last().Type == ActionType.RefillNursery)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }
            game.GamePhase = GamePhase.RefillPhase;
            game.Rambled = action.oldRambled;
            game.Placed = action.oldPlaced;

        }

        /// <summary>
        /// Reverses a retraction. When IntegerReply is -1, only the kind choice was pending, so the
        /// reply type goes back to boolean and no track changes. Otherwise Amount is added back,
        /// with flowerpot tracks capped at 16. For example, 15 + 2 becomes 16, which undoes the 16
        /// to 15 step.
        /// </summary>
        public static void UndoRetractScoringCubeAction(Game game, AI.AIMessageManager messageManager, RetractScoringCubeAction action, bool dontReEnqueue)
        {
            if (action.wasEnqueued && !dontReEnqueue)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }

            if (game.RoundDescription.IntegerReply == -1)
            {
                //can't really undo this because the action was never executed yet!
                game.RoundDescription.ReplyType = ReplyType.Boolean;
                return;

            }
            if (action.Flowerpot)
            {
                int newval = game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex] + action.Amount;
                if (newval > 16)
                {
                    newval = 16;
                }
                game.Players[game.GetCurrentPlayer()].FlowerpotsScorers[action.ChosenIndex] = newval;
            }
            else
            {
                int newval = game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex] + action.Amount;
                game.Players[game.GetCurrentPlayer()].PlantCoversScorers[action.ChosenIndex] = newval;
            }
        }

        /// <summary>
        /// Removes the front entry, which is the RefillGardenPathAction that scoring inserted
        /// there, and then puts the action back when wasEnqueued is set. It then strips every
        /// AdvanceScoringCubeAction from the end of the queue, since scoring appended its advances
        /// there.
        /// </summary>
        public static void UndoScoreFlowerbedAction(Game game, ICXGMessageManager messageManager, ScoreFlowerbedAction action)
        {
            game.RoundDescription.EnqueuedActions.RemoveAt(0);
            if (action.wasEnqueued)
            {
                game.RoundDescription.EnqueuedActions.Insert(0, action);
            }
            //ditch all follow up actions
            while (game.RoundDescription.EnqueuedActions.Last().Type == ActionType.AdvanceScoringCube)
            {
                game.RoundDescription.EnqueuedActions.RemoveAt(game.RoundDescription.EnqueuedActions.Count - 1);
            }

        }







        /// <summary>
        /// Entry point for running one action. Each precondition is checked in order, and the first
        /// one that fails abandons the action unrecorded. The action is then dispatched by type to
        /// its Execute method, and a type with no case throws.
        /// </summary>
        public static void CheckAndExecuteAction(CXGActionBase action, Game game, ICXGMessageManager messageManager, bool dofollowup)
        {
            if (action.Preconditions != null && action.Preconditions.Count > 0)
            {
                foreach (PreconditionBase pc in action.Preconditions)
                {
                    if (PreconditionController.EvaluatePrecondition(pc, game) == false)
                    {
                        //if precondition fails, check for other action
                        if (dofollowup)
                        {
                            // A new OptionalAction takes the place of the skipped one, so the
                            // skipped action's FollowUpActions are not queued and the chain
                            // continues from the existing queue.
                            DoFollowupAction(new OptionalAction() { }, game, messageManager,dofollowup);
                        }
                        return;
                    }
                }
            }
            switch (action.Type)
            {
                case ActionType.Optional:
                    ExecuteOptionalAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.PlacePiece:
                    ExecutePlacePieceAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.PlaceFlowerpot:
                    ExecutePlaceFlowerpotAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.PlaceCat:
                    ExecutePlaceCatAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.ChoseFlowerbedToScore:
                    ExecuteChoseFlowerbedToScoreAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.AdvanceScoringCube:
                    ExecuteAdvanceScoringCubeAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.RetractScoringCube:
                    ExecuteRetractScoringCubeAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.RefillGardenPath:
                    ExecuteRefillGardenPathAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.RefillNursery:
                    ExecuteRefillNurseryAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.Ramble:
                    ExecuteRambleAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.ScoreFlowerbed:
                    ExecuteScoreFlowerbedAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.AwardBeehive:
                    ExecuteAwardBeehiveAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.GardenerPhase:
                    ExecuteGardenerPhaseAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.RefillPhase:
                    ExecuteRefillPhaseAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.StartTurnPhase:
                    ExecuteStartTurnPhaseAction(action, game, messageManager, dofollowup);
                    break;
                case ActionType.ContinueAction:
                    ExecuteContinueAction(action, game, messageManager, dofollowup);
                    break;
                default:
                    throw new Exception("Action of type " + action.Type + " not implemented.");
            }
        }

        /// <summary>
        /// Routes the reply for the parked ActionToComplete to its Complete method. Only the types
        /// listed have one; a parked action of any other type throws.
        /// </summary>
        public static void CompleteAction(Game game, ICXGMessageManager messageManager,bool dofollowup)
        {

            switch (game.RoundDescription.ActionToComplete.Type)
            {
                case ActionType.Optional:
                    CompleteOptionalAction(game, messageManager, dofollowup);
                    break;
                case ActionType.PlacePiece:
                    CompletePlacePieceAction(game, messageManager, dofollowup);
                    break;
                case ActionType.PlaceFlowerpot:
                    CompletePlaceFlowerpotAction(game, messageManager, dofollowup);
                    break;
                case ActionType.PlaceCat:
                    CompletePlaceCatAction(game, messageManager, dofollowup);
                    break;
                case ActionType.ChoseFlowerbedToScore:
                    CompleteChoseFlowerbedToScoreAction(game, messageManager, dofollowup);
                    break;
                case ActionType.AdvanceScoringCube:
                    CompleteAdvanceScoringCubeAction(game, messageManager, dofollowup);
                    break;
                case ActionType.RetractScoringCube:
                    CompleteRetractScoringCubeAction(game, messageManager, dofollowup);
                    break;
                case ActionType.RefillGardenPath:
                    CompleteRefillGardenPathAction(game, messageManager, dofollowup);
                    break;
                case ActionType.RefillNursery:
                    CompleteRefillNurseryAction(game, messageManager, dofollowup);
                    break;
                case ActionType.Ramble:
                    CompleteRambleAction(game, messageManager, dofollowup);
                    break;
                case ActionType.ScoreFlowerbed:
                    CompleteScoreFlowerbedAction(game, messageManager, dofollowup);
                    break;
                case ActionType.AwardBeehive:
                    CompleteAwardBeehiveAction(game, messageManager, dofollowup);
                    break;
                default:
                    throw new Exception("Action of type " + game.RoundDescription.ActionToComplete + " not implemented.");
            }
        }

    }



}
