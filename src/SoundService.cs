/*
 * Plays background music and pooled sound effects from clips under Resources/Sounds, from one
 * GameObject kept across scene loads. Instance creates that object on first access. Setup must
 * supply a GameStat before PlayBGM or PlayFx, since both read its EnableSound flag. Effects are
 * pooled per resource name: an idle AudioSource is reused, and otherwise a new child source is
 * added, so a pool grows to the largest number of overlapping plays of that sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoundService : MonoBehaviour
{
    private static SoundService _instance;
    public static SoundService Instance
    {
        get
        {
            if (_instance == null)
            {
                var service = new GameObject("SoundService");
                _instance = service.AddComponent<SoundService>();
            }
            return _instance;
        }
    }

    private Dictionary<string, List<AudioSource>> _container;
    public Dictionary<string, List<AudioSource>> Container => _container ?? (_container = new Dictionary<string, List<AudioSource>>());

    private GameStat GameStat;
    private AudioSource BGM;

    private void Awake()
    {
        // Awake runs during AddComponent in the Instance getter, so _instance is set either way;
        // any later SoundService that wakes replaces it.
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Setup(GameStat stat)
    {
        GameStat = stat;
    }

    public void PlayBGM(string resourceName)
    {
        // With sound off the call does nothing, and music already playing is left as it is.
        if (GameStat.EnableSound == false)
            return;

        if (BGM == null)
        {
            var node = new GameObject("BGM");
            BGM = node.AddComponent<AudioSource>();
            node.transform.SetParent(transform);
        }

        if (BGM.isPlaying)
            BGM.Stop();

        // A missing clip leaves BGM.clip null, so nothing is heard and nothing is logged.
        AudioClip clip = Resources.Load("Sounds/" + resourceName) as AudioClip;
        BGM.clip = clip;
        BGM.loop = true;
        BGM.playOnAwake = false;
        BGM.Play();
    }

    public void StopBGM()
    {
        if (BGM == null)
            return;

        BGM.Stop();
    }

    public void PlayFx(string resourceName, bool loop = false)
    {
        if (GameStat.EnableSound == false)
            return;

        // A known name reuses its pool; an unknown name gets a new pool with one new source.
        if (Container.ContainsKey(resourceName))
        {
            var pool = Container[resourceName];
            if (pool == null)
            {
                pool = new List<AudioSource>();
            }

            var ready = GetIdleSource(pool);
            if (ready != null)
            {
                ready.loop = loop;
                ready.Play();
            }
            else
            {
                var reg = Register(resourceName, pool);
                reg.loop = loop;
                reg.Play();
            }
        }
        else
        {
            var pool = new List<AudioSource>();
            pool.Clear();
            Container.Add(resourceName, pool);
            var reg = Register(resourceName, pool);
            reg.loop = loop;
            reg.Play();
        }
    }

    public void StopFx(string key)
    {
        if (!Container.ContainsKey(key))
            return;

        foreach (var value in Container[key])
        {
            value.Stop();
        }
    }

    /// <summary>
    /// Stops every tracked effect, including looping ones; the sources stay in their pools for
    /// reuse.
    /// </summary>
    public void StopFx()
    {
        foreach (var key in Container.Keys)
        {
            foreach (var value in Container[key])
            {
                value.Stop();
            }
        }
    }

    private AudioSource GetIdleSource(List<AudioSource> pool)
    {
        // Returns the first source that is not playing, or null when all are busy. For example, a
        // pool of 3 playing sources returns null and PlayFx adds a fourth.
        var ready = pool.Where(v => !v.isPlaying).FirstOrDefault();
        return ready;
    }

    private AudioSource Register(string resourceName, List<AudioSource> pool)
    {
        var clip = Resources.Load("Sounds/" + resourceName) as AudioClip;
        if (clip == null)
        {
            // A missing clip is logged but the source is still created and pooled, with a null
            // clip.
            Debug.LogException(new Exception(resourceName + " Is Not Found!!"));
        }
        var node = new GameObject(resourceName);
        var source = node.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        node.transform.SetParent(transform);

        pool.Add(source);

        return source;
    }
}
