/*
 * Loads every translation table that has a matching TextAsset under Resources/translations into
 * TextLocalization, one file at a time. Resource names come from every locale and its "your-"
 * variant, each with a singular and a plural suffix, so a locale L yields L-singular,
 * your-L-singular, L-plural and your-L-plural. Each file is parsed as CSV, its keys are
 * lowercased, and each entry is registered under that file's name.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;
using solnerex.tools.collections;
using UnityEngine;

namespace phoenix.localization.commands;

/// <summary>
/// Loads TextLocalization from the Resources folder.
/// </summary>
public class LoadLocalizationFromResources : Command
{
	/// <inheritdoc/>
	protected override System.Collections.IEnumerator execute()
	{
		var allLocales = TextLocalization.Locale.LIST.ToList();
		var allYour = new List<string>();
		foreach (var locale in allLocales)
		{
			allYour.Add($"your-{locale}");
		}

		var dynamicKeys = allLocales.Concat(allYour).ToArray();

		var singular = dynamicKeys.Select(k => $"{k}-singular").ToArray();
		var plural = dynamicKeys.Select(k => $"{k}-plural").ToArray();

		foreach (var key in singular.Concat(plural))
		{
			var resourceRequest = Resources.LoadAsync<TextAsset>($"translations/{key}");
			// Waiting on the request means the asset has finished loading before it is read.
			yield return resourceRequest;
			// A missing resource leaves asset null, and that name is skipped.
			if (resourceRequest.asset != null)
			{
				var text = ((TextAsset)resourceRequest.asset).text;
				var temp = text.Split(new[] { '\n' });
				var csv = LowercaseEnumerator(CSVReader.CSVReader.CsvToDictionary(temp)).ToDictionary(k => k.Key, v => v.Value);
				foreach (var kvp in csv)
				{
					TextLocalization.SetSpecializingKeyValue(key, kvp.Key, kvp.Value);
				}
			}
		}
	}

	/// <summary>
	/// Puts all of the dictionary keys to lower case.
	/// </summary>
	public IEnumerable<KeyValuePair<string,string>> LowercaseEnumerator(IEnumerable<KeyValuePair<string, string>> config)
	{
		foreach (var kvp in config)
		{
			yield return new KeyValuePair<string, string>(kvp.Key.ToLower(), kvp.Value);
		}
	}
}
