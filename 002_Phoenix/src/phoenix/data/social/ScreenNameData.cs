/*
 * Provides a name lookup backed by two string attributes, a screen name and its id. The screen
 * name serves as the lookup name.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace phoenix.data.social
{
	internal class ScreenNameData : NameLookup
	{
		IAttribute<string> ScreenNameAttribute;
		IAttribute<string> ScreenNameIDAttribute;

		public ScreenNameData(IAttribute<string> name, IAttribute<string> nameId)
		{
			ScreenNameAttribute = name;
			ScreenNameIDAttribute = nameId; 
		}
	
		public string ScreenName { get { return ScreenNameAttribute.Value; } }

		public string ScreenNameId { get { return ScreenNameIDAttribute.Value; } }

		protected override string name()
		{
			return ScreenName;
		}

		public override ulong Version
		{
			get
			{
				// Summing both attribute versions means a change to either one raises Version, so
				// subscribers treat the data as changed.
				return ScreenNameAttribute.Version + ScreenNameIDAttribute.Version;
			}
		}
	}
}
