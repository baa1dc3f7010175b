using solnerex.core.data.composition;

namespace phoenix.login.data {
    /// <summary>
    /// This is for holding on to whatever a player has typed in during an account creation process.
    /// It is intentionally placed onto and off of the session as a way to maintain player input between retries
    /// and comparisons of input to surface errors to the player.
    /// </summary>
    public class PlayerRegistrationFieldData : DataComponent {
        public string EmailAddressText;
        public string ConfirmEmailAddressText;
        public string PasswordText;
        public string ConfirmPasswordText;
        public string ScreenNameText;
        
        /// <summary>
        /// Copies every field into a new instance. Strings are immutable, so the clone and the
        /// original share no mutable state.
        /// </summary>
        public override DataComponent Clone() {
            return new PlayerRegistrationFieldData {
                EmailAddressText = this.EmailAddressText,
                ConfirmEmailAddressText = this.ConfirmEmailAddressText,
                PasswordText = this.PasswordText,
                ConfirmPasswordText = this.ConfirmPasswordText,
                ScreenNameText = this.ScreenNameText,
            };
        }
    }
}
