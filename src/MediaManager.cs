/*
 * Plays music, sound effects and particle effects through one instance that persists across
 * scenes. Start takes five audio sources from the object and its children and picks one of two
 * background tracks. Each sound-effect method checks GameOptionState.isAudio first. The particle
 * methods spawn effects and remove them when they finish or after a fixed time.
 */
using System;
using UnityEngine;
using UniRx;
using WelneLor;
using DG.Tweening;

public class MediaManager : MonoBehaviour 
{
    public static MediaManager instance
    {
        get;
        private set;
    }

    private AudioSource BGM;
    private AudioSource other_audio;
    private AudioSource shoot_audio;
    private AudioSource laser_audio;
    private AudioSource finish_audio;

    private GameObject shoot_particle;

    void Start()
    {
        instance = this;

        // Kept across scene loads, so the audio sources live on between levels.
        DontDestroyOnLoad(this);

        BGM = transform.GetComponent<AudioSource>();
        other_audio = transform.Find("OtherAudio").GetComponent<AudioSource>();
        shoot_audio = transform.Find("ShootAudio").GetComponent<AudioSource>();
        laser_audio = transform.Find("LaserAudio").GetComponent<AudioSource>();
        finish_audio = transform.Find("FinishAudio").GetComponent<AudioSource>();

        shoot_particle = Resources.Load("Prefabs/FireworkBlue") as GameObject;
        
        // Range(1, 100) yields 1 to 99, so bgm0 is chosen for 51 to 99, which is 49 of 99 cases.
        // The clip is only assigned here, not played.
        if (UnityEngine.Random.Range(1, 100) > 50)
        {
            BGM.clip = Resources.Load("Audio/bgm0", typeof(AudioClip)) as AudioClip;
            bgm_index = 0;
        }
        else
        {
            BGM.clip = Resources.Load("Audio/bgm1", typeof(AudioClip)) as AudioClip;
            bgm_index = 1;
        }
    }

    /// <summary>
    /// 设置背景音乐开关
    /// </summary>
    public void SetBGM(bool open)
    {
        if (open)
        {
            // Turning music on switches to the other track each time: index 0 becomes 1 and back.
            bgm_index = 1 - bgm_index;
            BGM.clip = Resources.Load("Audio/bgm" + bgm_index, typeof(AudioClip)) as AudioClip;
            BGM.Play();
        }
        else
        {
            BGM.Stop();
        }
    }

    private int bgm_index;

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayAudio(string name)
    {
        if (GameOptionState.isAudio)
        {
            // All named effects share one source, so a new sound cuts off the one playing.
            other_audio.clip = Resources.Load("Audio/" + name) as AudioClip;
            other_audio.Play();
        }
    }

    /// <summary>
    /// 播放攻击音效
    /// </summary>
    public void PlayShootAudio()
    {
        if (GameOptionState.isAudio)
        {
            shoot_audio.Play();
        }
    }

    /// <summary>
    /// 播放激光音效
    /// </summary>
    public void PlayLaserAudio()
    {
        if (GameOptionState.isAudio)
        {
            laser_audio.Play();
        }
    }

    /// <summary>
    /// 播放结算音效
    /// </summary>
    public void PlayFinishAudio()
    {
        if (GameOptionState.isAudio)
        {
            finish_audio.Play();
        }
    }

    public Transform ShowParticle(string path,Vector3 pos)
    {
        // The path is prefixed with "Effect/" under Resources.
        Transform effect = Instantiate(Resources.Load("Effect/" + path) as GameObject).transform;
        effect.transform.position = pos;
        ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
        // Checks every frame and destroys the effect once all its particle systems have stopped;
        // an effect without any is destroyed at the first check. AddTo ends the subscription when
        // the effect is destroyed, including by callers that destroy it earlier.
        Observable.EveryUpdate().Subscribe(_ =>
        {
            bool flag = true;
            foreach(ParticleSystem ps in particles)
            {
                if (!ps.isStopped)
                {
                    flag = false;
                }
            }
            if (flag)
            {
                Destroy(effect.gameObject);
            }
        }).AddTo(effect);
        return effect;
    }

    public void ShowPoolParticle(string key,Vector3 pos)
    {
        GameObject effect = ObjectPool.instance.CreateObject(key, pos, transform.rotation);
        effect.GetComponent<ParticleSystem>().Play();
        // Moving to the current position serves as a 2 s timer before the object goes back to the
        // pool.
        effect.transform.DOMove(pos, 2).OnComplete(()=>
        {
            ObjectPool.instance.ReturnObject(effect);
        });
    }

    public void ShowShootParticle(Vector3 pos)
    {
        GameObject effect = Instantiate(shoot_particle, transform);
        effect.transform.position = pos;
        // Same timer approach: the effect is destroyed after 1.5 s and stays parented to this
        // persistent object until then.
        effect.transform.DOMove(pos, 1.5f).OnComplete(()=>
        {
            Destroy(effect);
        });
    }
}
