/*
 * Declares PlayerRegistrationData, a data component with no fields or behaviour, so it can only
 * mark a data composition by being present in it.
 */
using solnerex.core.data.JSON;
using core.user.data;
using solnerex.core.data.composition;
using phoenix.data.common.commands;
using phoenix.data.events;
using phoenix.data.survival;
using phoenix.gameboard.cutscene;
using phoenix.levels;
using phoenix.play;
using phoenix.preferences;
using phoenix.UI.command;
using solnerex.core.data;
using solnerex.core.data.config;
using solnerex.core.login;
using solnerex.core.login.data;
using solnerex.core.login.messages.outgoing;
using solnerex.core.user;

namespace phoenix.login.data {
    public class PlayerRegistrationData : DataComponent {
    }
}
