/*
 * Internal data component carrying a single Hintable flag.
 */
namespace phoenix.renderer.configData
{
	using solnerex.core.data.composition;

	internal class HintConfig : DataComponent
	{
		public bool Hintable;
	}
}
