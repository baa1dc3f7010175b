/*
 * Data component carrying two startup flags: movie on, auto login dialog off.
 */
using solnerex.core.data.composition;

namespace phoenix.login.data
{
   public class StartUpData : DataComponent
   {
      public bool AutoShowLoginDialog = false;
      public bool ShowMovie = true;
   }
}
