/*
 * Holds the state of one unit rotation, plus a separate component that shows a deck stats dialog
 * while hovered.
 */
using solnerex.core.match;
using UnityEngine;

public class SimpleUnitRotationData
{
    public Quaternion? StartingRotation;
    public bool? UnitBumpTriggered;
    public Quaternion Current;
    public Quaternion Final;
    public float RotationStep;
    public float? InitialResetRotationSpeed;
    public EntityComponent FirstDefender;

    /// <summary>
    /// StartingRotation is not set here and stays null until assigned.
    /// </summary>
    public SimpleUnitRotationData(bool? UnitBumpTriggered, Quaternion InitialRotation, Quaternion FinalRotation, float rotationStep, float? InitialResetRotationSpeed, EntityComponent FirstDefender)
    {
        this.UnitBumpTriggered = UnitBumpTriggered;
        this.Current = InitialRotation;
        this.Final = FinalRotation;
        this.RotationStep = rotationStep;
        this.InitialResetRotationSpeed = InitialResetRotationSpeed;
        this.FirstDefender = FirstDefender;
    }
}

public class DisplayDeckStats : MonoBehaviour
{
	public GameObject DeckStatsDialog;

	/// <summary>
	/// The dialog is active exactly while isOver is true.
	/// </summary>
	void OnHover(bool isOver)
	{
		DeckStatsDialog.SetActive(isOver);
	}

}
