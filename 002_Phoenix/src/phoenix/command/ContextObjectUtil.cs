/*
 * Keeps a static registry of named data compositions shared between callers. A context is created
 * once under a unique non-empty name, read by name or by one of its components, and removed by
 * name or all at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.data.basic;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.enums;
using phoenix.login.data;
using phoenix.command;

namespace phoenix.command {
	public static class ContextObjectUtil {
		public static DataComposition CreateContextObject(string contextName) {
			if (string.IsNullOrEmpty(contextName)) {
				throw new ArgumentNullException("contextName");
			}
			// Duplicate names throw rather than replace, so a context must be cleaned up before it
			// is created again.
			if (contextLookup.ContainsKey(contextName)) {
				throw new Exception(string.Format("Context {0} already exists", contextName));
			}

			var ret = new DataComposition();
			contextLookup.Add(contextName, ret);
			return ret;
		}

		public static bool HasContextObject(string contextName)
		{
			return contextLookup.ContainsKey(contextName);
		}

		public static DataComposition GetContextObject(string contextName) {
			if (string.IsNullOrEmpty(contextName)) {
				throw new ArgumentNullException("contextName");
			}

			DataComposition context;
			// A missing name returns null instead of throwing.
			contextLookup.TryGetValue(contextName, out context);
			return context;
		}

		public static T GetContextObjectByComponent<T>(string contextName) where T : solnerex.core.data.composition.DataComponent
		{
			var context = GetContextObject(contextName);
			// Returns null when the context is absent.
			return context != null ? context.TryGetOne<T>() : default(T);
		}

		public static void CleanupContextObject(this string contextName, bool warnIfMissing = true) {
			if (string.IsNullOrEmpty(contextName)) {
				throw new ArgumentNullException("contextName");
			}

			var contextRemoved = contextLookup.Remove(contextName);
			// Removing an absent context is allowed; it only logs a warning unless warnIfMissing
			// is false.
			if (!contextRemoved && warnIfMissing) {
				Debug.LogWarningFormat("No context found with name {0}", contextName);
			}
		}

		public static void RemoveAllContexts() {
			contextLookup.Clear();
		}

		private static Dictionary<string, DataComposition> contextLookup = new Dictionary<string, DataComposition>();
	}
}
