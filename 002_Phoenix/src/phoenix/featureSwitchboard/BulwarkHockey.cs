/*
 * Reads two feature switches from the FeatureSwitchboard and sets the HockeyApp error reporting
 * mode whenever the versioned view refreshes.
 */
using solnerex.core;
using solnerex.core.hockeyapp;
using solnerex.core.switchboard;
using UnityEngine;

namespace phoenix.featureSwitchboard
{
   [RequireComponent(typeof(HockeyAppProvider))]
   internal class BulwarkHockey : VersionedView<FeatureSwitchboard>
   {
      private HockeyAppProvider hockey;

      private const string HOCKEY_EXCEPTIONS = "hockeyReportExceptions";
      private const string HOCKEY_ERRORS = "hockeyReportErrors";
      
      protected override void Start()
      {
         base.Start();
         hockey = GetComponent<HockeyAppProvider>();
         Model = Finder.FindOrThrow<FeatureSwitchboard>();
      }

      protected override void dirtyUpdate()
      {
         var exceptionStatus = Model.GetStatus(HOCKEY_EXCEPTIONS);
         var errorStatus = Model.GetStatus(HOCKEY_ERRORS);

         // When the exceptions switch is closed, only Initialized counts: Both if true, None if
         // false. When it is open, Initialized is ignored: errors also open gives None, errors
         // closed gives Exceptions. The errors switch has no effect on its own.
         var reportingType = Model.Initialized ? ErrorReportingType.Both : ErrorReportingType.None;
         if (exceptionStatus.Open)
         {
            reportingType = errorStatus.Open ? ErrorReportingType.None : ErrorReportingType.Exceptions; 
         }

         hockey.SetErrorReporting(reportingType);
      }

   }
}
