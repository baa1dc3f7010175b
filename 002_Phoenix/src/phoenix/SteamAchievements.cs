/*
 * Provides static achievement unlock calls that take a component or an identifier. Both bodies are
 * empty, so the calls have no effect.
 */
using solnerex.core.achievements;
using phoenix;
using UnityEngine;
using phoenix.preferences;
using solnerex.core.commands;
using solnerex.core;
using phoenix.achievements;

namespace phoenix {
public static class SteamAchievements {
	public static void UnlockAchievement(AchievementComponent achievement) {
	}

	public static void UnlockAchievement(string achievementId) {
	}	
}
}
