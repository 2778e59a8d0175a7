/*
 * Plays one clip when something enters this object's trigger, always at full volume, and when it
 * collides, at a volume scaled linearly by impact force between two thresholds. If no AudioSource
 * is assigned, Start uses the GameObject's own.
 */
using UnityEngine;

public class ImpactSound : MonoBehaviour
{
	public float minVolumeImpactForce     = 0;
	public float maxVolumeImpactForce     = 0;
	public AudioClip impactSound;
    public AudioSource audioNode = null;

    private void Start()
    {
        if (audioNode == null)
        {
            audioNode = audio;
        }
    }

    private void PlaySound(float volume)
	{
		if(audioNode != null)
		{
			audioNode.PlayOneShot(impactSound, volume);
		}
	}
	
	private void OnTriggerEnter(Collider otherCollider)
	{
		PlaySound(1.0f);
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		float volumePercentage = 0.0f;
		
		float impactForce = collision.impactForceSum.magnitude;
		
		// Forces at or below the minimum play at volume 0. If min equals max, any force above min
		// also exceeds max, so the division below never divides by zero.
		if(impactForce > minVolumeImpactForce)
		{
			if(impactForce > maxVolumeImpactForce)
			{
				volumePercentage = 1.0f;
			}
			else
            {
				// Example: min 2, max 10, force 6 gives (6-2)/(10-2) = 0.5.
				volumePercentage = (impactForce - minVolumeImpactForce)/(maxVolumeImpactForce-minVolumeImpactForce);
			}
		}
		
		PlaySound(volumePercentage);
	}
}
