/*
 * Plays sound effects, background music, doll description clips and machine sounds through four
 * AudioSources, and turns them all on or off together. Start records in the PlayerPrefs key
 * AudioSwitch whether the effect source's volume is above zero and sets the switch icon to match.
 * SwitchAudio later reads that key to flip every volume and the icon. Description playback copies
 * the doll list from RandomDollByPos and chains clips in a coroutine after the current effect
 * finishes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class AudioPlyer : MonoBehaviour 
{
    public AudioClip[] machineAudio;
    public AudioClip[] describeAudios;
    public AudioClip[] audioClips;
    public AudioClip[] bgmAudio;
    public AudioSource player;
    public AudioSource bgmPlayer;
    public AudioSource describePlayer;

    public AudioSource machinePlayer;
   
    
    public Image switchIma;
    public Sprite offSpr;
    public Sprite onSpr;

    private List<DollData> tempDollList = new List<DollData>();
   
	// Use this for initialization
	void Start ()
	{


        if (player.volume > 0)
        {
            PlayerPrefs.SetInt("AudioSwitch", 1);
            switchIma.sprite = onSpr;
        }
        else
        {
            PlayerPrefs.SetInt("AudioSwitch", 0);
            switchIma.sprite = offSpr;
        }
        

	}

    public void AudioPlay(int index)
    {
        AudioPlay(index, false);
    }

    public void BGMPlay(int index)
    {
        // A negative index is the request to stop the music rather than a clip choice.
        if (index < 0)
        {
            bgmPlayer.Stop();
            return;
        }

		bgmPlayer.clip = bgmAudio[index];
        bgmPlayer.Play();
        bgmPlayer.loop = true;

    
    }
    public void AudioPlay(int index,bool loop)
    {
        // Negative or too-large indices are ignored without playing anything.
        if (index >= audioClips.Length || index < 0)
        {
            return;
        }

        player.clip = audioClips[index];
        player.Play();
        player.loop = loop;
      
    }
    public void AudioPlay(string name,bool loop)
    {
        // Only the first clip whose name matches is played; if none matches, nothing plays.
        for (int i = 0; i < audioClips.Length; i++)
        {
            if (audioClips[i].name == name)
            {
                AudioPlay(i, loop);
                break;
            }
        }
    }

    public void DescribeDoll(int index)
    {
        tempDollList = RandomDollByPos.Instance.dollDataList;
        StartCoroutine(PlayDescriptionAudio(index));
    }

    IEnumerator PlayDescriptionAudio(int index)
    {
       
        // Waits frame by frame until the current effect clip ends, so the description does not
        // overlap it.
        while (player.isPlaying)
        {
            yield return 0;
        }
       
        // A ColorAudioIndex of 0 means there is no colour clip; otherwise it indexes
        // describeAudios directly, while TypeAudioIndex is one-based, so TypeAudioIndex 1 plays
        // describeAudios[0].
        if (tempDollList[index].ColorAudioIndex != 0)
        {
            describePlayer.clip = describeAudios[tempDollList[index].ColorAudioIndex];
            describePlayer.Play();
        }
        while (describePlayer.isPlaying)
        {
            yield return 0;
        }
        describePlayer.clip = describeAudios[tempDollList[index].TypeAudioIndex - 1];
        describePlayer.Play();
    }

   
    /// <summary>
    /// 播放娃娃机音乐
    /// </summary>
    public void PlayMachineAudio(int index,bool loop)
    {
        if (index < 0)
        {
            machinePlayer.Stop();
            StopCoroutine(ContinueToPlayMachine());
            return;
        }
        else if (index >= machineAudio.Length)
        {
            return;
        }
        else  if (machinePlayer.clip == machineAudio[index] && machinePlayer.isPlaying)
        {
            return;
        }
       

        machinePlayer.clip = machineAudio[index];
        machinePlayer.loop = loop;
        machinePlayer.Play();
    }

    IEnumerator ContinueToPlayMachine()
    {
        // Waits 80% of the current clip's length, e.g. 2.4 s for a 3 s clip, then switches to
        // machine clip 0.
        yield return new WaitForSeconds(machinePlayer.clip.length * 0.8f);
        machinePlayer.clip = machineAudio[0];
        machinePlayer.Play();
    }
    /// <summary>
    /// 音效开关
    /// </summary>
    public void SwitchAudio()
    {
        // The saved switch state, not the current volumes, decides the direction; turning on
        // restores fixed levels of 0.2 for descriptions, 0.5 for effects and music, and 1 for the
        // machine.
        if (PlayerPrefs.GetInt("AudioSwitch") > 0)
        {
            PlayerPrefs.SetInt("AudioSwitch", 0);

            switchIma.sprite = offSpr;
            describePlayer.volume = 0;
            player.volume = 0;
            bgmPlayer.volume = 0;
            machinePlayer.volume = 0;
        }
        else
        {

            PlayerPrefs.SetInt("AudioSwitch", 1);
           
            switchIma.sprite = onSpr;
            describePlayer.volume = 0.2f;
            player.volume = 0.5f;
            bgmPlayer.volume = 0.5f;
            machinePlayer.volume = 1;
           
        }
               
    }
}
