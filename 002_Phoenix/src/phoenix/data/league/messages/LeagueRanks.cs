/*
 * Network message carrying per-league score info and per-league arrays of string and int pairs,
 * both keyed by string.
 */
namespace phoenix.data.league.messages
{
using solnerex.core.data.JSON;
using JsonFx.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[SolnerexJsonMessage(isClientOnly: false)]
public class LeagueRanks : NetworkMessageEvent
{
	[JsonName("leaguesInfo")] public Dictionary<string, LeagueInfo> LeaguesInfo;
	[JsonName("leaguesData")] public Dictionary<string, Tuple<string, int>[]> LeaguesData;
}
}
