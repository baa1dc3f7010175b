namespace phoenix.cards.renderComponents
{
	/// A material on the object that can be dimmed (1 is full brightness).
	public interface IDimmableMaterial
	{
		/// <summary>
		/// ImageDimming calls this every frame with its Dim value, whether or not it changed.
		/// </summary>
		void SetDimLevel(float dim);
	}
}
