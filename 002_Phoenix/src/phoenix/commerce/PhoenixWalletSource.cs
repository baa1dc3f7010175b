/*
 * Wraps a WargWalletSource so each currency wallet can add a client-side offset to the inner
 * value. The source forwards Initialized, Version, Request and Wallet to the inner source. It also
 * caches one PhoenixCurrencyWallet per currency name.
 */
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.commerce.warg;
using solnerex.core.data.composition;
using solnerex.core.session;
using System.Collections.Generic;

namespace phoenix.commerce
{
  public sealed class PhoenixWalletSource : IVersionedModel, IWalletSource
  {
    public PhoenixWalletSource(SessionProvider sessionProvider, IWalletFactory factory)
    {
      currencies = new Dictionary<int, PhoenixCurrencyWallet>();
      wargSource = new WargWalletSource(sessionProvider, factory, null);
    }

    public bool Initialized
    {
      get { return wargSource.Initialized; }
    }

    public ulong Version
    {
      get { return wargSource.Version; }
    }

    public void Request()
    {
      wargSource.Request();
    }

    public ICurrencyWallet Get(int currencyName)
    {
      PhoenixCurrencyWallet wallet;
      // Wallets are created on first request and reused afterwards, so an offset set on a wallet
      // persists across Get calls.
      if (!currencies.TryGetValue(currencyName, out wallet))
      {
        wallet = new PhoenixCurrencyWallet(wargSource.Get(currencyName));
        currencies.Add(currencyName, wallet);
      }

      return wallet;
    }

    public WalletComponent Wallet
    {
      get { return wargSource.Wallet; }
    }

    private readonly Dictionary<int, PhoenixCurrencyWallet> currencies;
    private readonly WargWalletSource wargSource;
  }

  public sealed class PhoenixCurrencyWallet : VersionedModel, ICurrencyWallet
  {
    public PhoenixCurrencyWallet(WargReadonlyCurrency wargCurrency)
    {
      this.wargCurrency = wargCurrency;
      clientOffset = 0;
    }

    public void SetClientOffset(int clientOffset)
    {
      this.clientOffset = clientOffset;
      wargVersion = wargCurrency.Version;
      markDirty();
    }

    public int CurrencyName
    {
      get { return wargCurrency.CurrencyName; }
    }

    public int GetValue()
    {
      // If the inner version has moved since the offset was set, the offset is dropped. For
      // example, with inner value 100 and offset -20 this returns 80; after the inner version
      // changes, it returns the inner value alone.
      if (wargVersion != wargCurrency.Version)
      {
        wargVersion = wargCurrency.Version;
        clientOffset = 0;
      }

      return wargCurrency.GetValue() + clientOffset;
    }

    public override ulong Version
    {
      // Sums both versions, so either setting an offset or a change in the inner currency changes
      // the reported version.
      get { return base.Version + wargCurrency.Version; }
    }

    private readonly WargReadonlyCurrency wargCurrency;
    private int clientOffset;
    private ulong wargVersion;
  }
}
