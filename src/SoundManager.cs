/*
 * Loads the background music, sound effect and voice clips and plays them by 1-based number. Each
 * BGM clip gets its own AudioSource. Each sound effect plays on a fresh copy of the sePlayer
 * prefab. All voices share the single voAudio source.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System; //Action used

public class SoundManager : MonoBehaviour
{
    //sdMg
    public static SoundManager sdMg;

    //Volume
    public float[] bgmVolume;
    //Clip
    public AudioClip[] audioClip_SE;
    public AudioClip[] audioClip_BGM;
    public AudioClip[] audioClip_VO;
    //AudioSource
    public AudioSource[] audioSource_BGM;
    //GameObject
    public GameObject sePlayer;
    /// <summary>
    /// Because this one source is shared, starting a voice cuts off any voice still playing.
    /// </summary>
    public AudioSource voAudio;

    void Awake()
    {
        sdMg = this;

        // Slot i loads Resources path Sound/bgm/bgm_(i+1), so i = 0 loads bgm_1. audioSource_BGM
        // needs at least as many entries as audioClip_BGM.
        for (int i = 0; i < audioClip_BGM.Length; i++)
        {
            //Load
            audioClip_BGM[i] = Resources.Load<AudioClip>("Sound/bgm/bgm_" + (i + 1));

            //AudioSource
            audioSource_BGM[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Pausing the other sources keeps their playback positions. BGMStopToPlay instead stops them,
    /// which resets those positions.
    /// </summary>
    public void BGMPauseToPlay(int BGMNum)
    {
        //audioSource Pause
        for (int i = 0; i < audioSource_BGM.Length; i++)
        {
            audioSource_BGM[i].Pause();
        }

        //BGM
        BGMPlay(BGMNum);
    }

    public void BGMStopToPlay(int BGMNum)
    {
        //audioSource Stop
        for (int i = 0; i < audioSource_BGM.Length; i++)
        {
            audioSource_BGM[i].Stop();
        }

        //BGM
        BGMPlay(BGMNum);
    }

    /// <summary>
    /// BGMNum 3 uses index 2 of the sources, the clips and bgmVolume, so all three arrays must
    /// cover that index.
    /// </summary>
    private void BGMPlay(int BGMNum)
    {
        //BGM_Clip
        audioSource_BGM[BGMNum - 1].clip = audioClip_BGM[BGMNum - 1];
        //BGM_Volume
        audioSource_BGM[BGMNum - 1].volume = bgmVolume[BGMNum - 1];
        //Loop
        audioSource_BGM[BGMNum - 1].loop = true;
        //Play
        audioSource_BGM[BGMNum - 1].Play();
    }

    //BGM Stop
    public void BGMStop()
    {
        //audioSource Stop
        for (int i = 0; i < audioSource_BGM.Length; i++)
        {
            audioSource_BGM[i].Stop();
        }
    }

    //SE
    public void SEPlay(int seNum, float seVolume, bool isLoop)
    {
        //SEPlayer
        GameObject newObj = Instantiate(sePlayer);
        //AudioSource
        AudioSource audio = newObj.GetComponent<AudioSource>();

        //Clip
        audio.clip = audioClip_SE[seNum - 1];
        //Loop
        audio.loop = isLoop;
        //Volume
        audio.volume = seVolume;
        //Play
        audio.Play();

        //Destroy after clip
        if (!isLoop)
        {
            // A non-looping copy is removed once the clip's length in seconds has passed. This
            // method leaves looping copies alive.
            Destroy(newObj, audio.clip.length);
        }
    }

    //Voice
    public void VoicePlay(int voNum, float voVolume)
    {
        //Clip
        voAudio.clip = audioClip_VO[voNum - 1];
        //Volume
        voAudio.volume = voVolume;
        //Play
        voAudio.Play();

    }

}
