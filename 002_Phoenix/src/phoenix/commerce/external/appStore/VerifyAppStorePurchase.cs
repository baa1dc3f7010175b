/*
 * A purchase verification command that always fails: execute throws NotSupportedException and
 * Status reports an ErrorInfo carrying a NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.commerce;
using phoenix.commerce.external;
using phoenix.commerce.external.appStore;

namespace phoenix.commerce.external.appStore
{
  internal class VerifyAppStorePurchase: solnerex.core.commands.Command, solnerex.core.commands.IFailable
  {
    public VerifyAppStorePurchase()
    {
    }

    protected override System.Collections.IEnumerator execute()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Builds a new error on every call, whether or not execute has run.
    /// </summary>
    public solnerex.core.ErrorInfo Status()
    {
      return new solnerex.core.ErrorInfo() { Exception = new NotSupportedException() };
    }
  }
}
