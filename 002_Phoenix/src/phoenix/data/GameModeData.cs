/*
 * Versioned component holding the current game mode; the setter calls markDirty only when the
 * value actually changes, so reassigning the same mode does nothing.
 */
namespace phoenix.data
{
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.enums;

public class GameModeData : VersionedDataComponent
{
	private GameModes mode;

	public GameModeData(GameModes initialMode)
	{
		mode = initialMode;
	}

	public GameModes Mode
	{
		get { return mode; }
		set
		{
			if (mode != value)
			{
				mode = value;
				markDirty();
			}
		}
	}

	public override string ToString()
	{
		return string.Format("GameModeData: {0}", Mode);
	}
}
}
