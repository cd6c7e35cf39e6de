/*
 * Every frame, sets the AudioSource on the same GameObject to 0 while NewUserData.EfmOn is false
 * and to mVol otherwise.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour 
{
    AudioSource mSource;
    public float mVol = 1.0f;

    void Awake()
    {
        mSource = GetComponent<AudioSource>();
    }   

	void Update () 
    {
        if (!NewUserData.EfmOn)
        {
            mSource.volume = 0f;
        }
        else
        {
            mSource.volume = mVol;
        }
	}
}
