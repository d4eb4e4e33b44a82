/*
 * Plays sound effects by name through audioSource and indexed clips through FCAudio. Start fills a
 * name-to-clip dictionary, so Play and Play1 find nothing before it runs. The static _in holds the
 * last instance to run Awake. isQuiet mutes only Play and Play1.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager _in;
    public AudioClip[] audioClipArray;
    public AudioSource audioSource;
    private Dictionary<string, AudioClip> audioDict = new Dictionary<string, AudioClip>();
    public bool isQuiet = false;
    public AudioClip[] FuChuAudio;  //复垦需要播放的声音
    public AudioSource FCAudio;     //复垦
    private void Awake()
    {
        _in = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        foreach (var clip in audioClipArray)
        {
            // Add throws when two clips share a name, so every name must be unique.
            audioDict.Add(clip.name, clip);
        }
    }
    public void Play(string audioName = "点击")
    {
        if (isQuiet) return;
        AudioClip clip;
        if (audioDict.TryGetValue(audioName, out clip))
        {
            audioSource.PlayOneShot(clip);
            audioSource.spatialBlend = 0;
        }
    }
    public void Play1(string audioName = "点击")
    {
        if (isQuiet) return;
        AudioClip clip;
        if (audioDict.TryGetValue(audioName,out clip))
        {
            gameObject.GetComponent<AudioSource>().clip = clip;
            audioSource.Play();
            audioSource.spatialBlend = 0;
            audioSource.loop = true;
        }
    }

        public void playAudio(int i)
        {
            // An index outside FuChuAudio throws; loop is never reset here, so after playLoop
            // these clips loop too.
            FCAudio.clip = FuChuAudio[i];
            FCAudio.Play();
        }
        public void StopplayAll()
        {
            // Each pass replaces the clip, so FCAudio ends stopped with the last clip assigned.
            for (int i = 0; i < FuChuAudio.Length; i++)
            {
                FCAudio.clip = FuChuAudio[i];
                FCAudio.Stop();
            }
        }
        public void StopplayOne()
        {
            audioSource.Stop();
        }
        public void playLoop(int i)
        {
            FCAudio.clip = FuChuAudio[i];
            FCAudio.loop = true;
            FCAudio.Play();
        }
}
