/*
 * Restores a saved PlayerPrefs value into the attached Slider on Start and saves slider changes
 * under the same keys, so the next session opens at the last setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVolumeSlider : MonoBehaviour
{
    [SerializeField]
    private bool isMusic;

    [SerializeField]
    private bool isSteeringPower;

    public void Start()
    {
        // Steering power takes precedence over isMusic when both are set; missing keys fall back
        // to 0.5, 1 or 10.
        if (!isSteeringPower)
        {
            if (isMusic)
            {
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
            }
            else
            {
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("MasterVolume", 1);
            }
        }
        else
        {
            GetComponent<Slider>().value = PlayerPrefs.GetFloat("SteeringPower", 10);
        }
        
    }

	public void SetMusicVolume (float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
        // Only music volume is also applied at once; the other setters just store the value.
        MusicPlayer.instance.volume = value;
    }

    public void SetMasterVolume(float value)
    {
        PlayerPrefs.SetFloat("MasterVolume", value);    
    }

    public void SetSteeringPower(float value)
    {
        PlayerPrefs.SetFloat("SteeringPower", value);
    }
}
