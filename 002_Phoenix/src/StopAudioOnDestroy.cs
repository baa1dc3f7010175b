using UnityEngine;

/// <summary>
/// Ties a sound's lifetime to this object, so destroying it, including on scene unload, stops
/// SoundName.
/// </summary>
public class StopAudioOnDestroy : MonoBehaviour
{
    public string SoundName;

	void Start ()
    {
	    	
	}
	
    void OnDestroy()
    {
        // AudioController is frequently deallocated before the objects which use it.
        // If it still exists when this object is destroyed, stop the sound.
        if (!SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
            return;

        AudioController.Stop(SoundName);
    }
}
