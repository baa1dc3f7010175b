/*
 * Starts play from a buy-in. BuyIn sends campaign and gauntlet modes to a PvE launch and ranked
 * and casual modes to matchmaking, each after the pending avatar choice; other modes throw.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.matchmaking;
using solnerex.core.util;
using phoenix.avatarChoice.commands;
using phoenix.command;
using phoenix.events.data;
using phoenix.input;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.play;
using phoenix.play.commands;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.commands;
using phoenix.enums;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Command = solnerex.core.commands.Command;
using Object = UnityEngine.Object;

namespace phoenix.data.events.renderer
{
internal class BuyInButton : Subscriber<BuyInData>
{

    public void BuyIn()
    {
        switch (model.BuyInMode)
        {
            case BuyInData.Mode.Campaign:
            case BuyInData.Mode.Gauntlet:
                enterPveEvent();
                break;
            case BuyInData.Mode.Ranked:
            case BuyInData.Mode.Casual:
                enterPvpEvent();
                break;
            default:
                throw new NotSupportedException("Not handling BuyInMode:" + model.BuyInMode);
        }
    }

    private void enterPveEvent()
    {
        var gameModeProvider = Finder.FindOrThrow<GameModeProvider>();
        // FindOrThrow throws if no GameModeProvider exists, and a null generated command means
        // nothing is executed.
        var genCommand = CommonCommandsUtil.GenerateCommandForLaunchingGameMode(model.GameMode, gameModeProvider.GetStateForMode(model.GameMode));
        if (genCommand != null)
        {
            var execCommand = new PresentPendingAvatarChoice().Then(genCommand);
            CommandUtil.Execute(execCommand);
        }
    }

    private void enterPvpEvent()
    {
        var versusChoice = Model.Queue;
        // This default is overwritten by every case that doesn't throw, so an unknown queue choice
        // never reaches matchmaking.
        QueueName queue = QueueName.PhoenixOneVsOne;

        switch (versusChoice)
        {
            case BuyInData.PVPQueue.Casual:
                queue = QueueName.PhoenixOneVsOneCasual;
                break;
            case BuyInData.PVPQueue.Ranked:
                queue = QueueName.PhoenixOneVsOne;
                break;
            default:
                throw new Exception(string.Format("Unhandled versus choice: {0}.", versusChoice));
        }

        // After the avatar choice, SelectDeck for the event's game mode hands its selection to
        // this callback, which builds the matchmaking step from the serialized deck.
        CommandUtil.Execute(new PresentPendingAvatarChoice().Then(new SelectDeck(model.GameMode,
            (select) => {
                // The ranked queue plays as Versus and the casual queue as Phoenix1v1Casual.
                // ThenEither then picks between a fresh SelectDeck built from the earlier
                // selection and PlayMatch, depending on whether the request status is anything
                // other than Matchmaking.
                return new RequestMatch(select.GetSerializedDeck(), queue, (queue == QueueName.PhoenixOneVsOne) ? GameModes.Versus : GameModes.Phoenix1v1Casual).
                    ThenEither((request) => request.RequestState.Status != solnerex.core.matchmaking.Statuses.Matchmaking,
                    new SelectDeck(select),
                    new PlayMatch());
            })));
    }
}
}
