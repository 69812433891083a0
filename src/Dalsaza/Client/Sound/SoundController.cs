/*
 * Each id names a SoundCategory in data.categories. Play picks one of its clips at random and runs
 * it with the category's loop and volume on an idle AudioSource of this GameObject, adding sources
 * only when none is idle. Stop halts every playing source whose clip is in the category's list, so
 * a clip shared by two categories stops for either. Sources are never removed, so the list only
 * grows, up to data.maxPlay.
 */
using System;
using System.Collections.Generic;
using Dalsaza.Helper.Singleton;
using Dalsaza.SpecialData.Sound;
using UnityEngine;

namespace Dalsaza.Client.Sound
{
    /// <summary>
    /// Plays sound effects and music by id on free AudioSources of this object, at most
    /// data.maxPlay of them at once.
    /// </summary>
    public class SoundController : Singleton<SoundController>
    {
        [Serializable]
        public class SoundCategory
        {
            public string name;
            public int id;
            public AudioClip[] clips;
            public bool loop;
            [Range(0, 1)]
            public float volume = 1;

            /// <summary>
            /// Names the category after its id, an SFx or a Music value.
            /// </summary>
            public void Init()
            {
                // SFx is tried first; an id in neither enum keeps the name set in the Inspector.
                if (Enum.IsDefined(typeof(SFx), id))
                    name = ((SFx)id).ToString();
                else if (Enum.IsDefined(typeof(Music), id))
                    name = ((Music)id).ToString();
            }
        }

        public SoundData data;
        private List<AudioSource> sources = new List<AudioSource>();

        private void Awake()
        {
            // This Awake hides the base one, so it calls it here to make Instance point at this
            // object.
            base.Awake();
            data.SaveData();
        }

        public void Play(SFx _sfx)
        {
            Play((int)_sfx);
        }

        public void Play(int _id)
        {
            SoundCategory category = Find(_id);
            if (category == null || category.clips == null || category.clips.Length == 0)
                return;

            AudioSource source = FreeSource();
            // Past maxPlay sounds at once, the new one is dropped.
            if (source == null)
                return;

            // The int overload of Random.Range leaves out its upper bound, so any index from 0 to
            // Length - 1 can come up.
            source.clip = category.clips[UnityEngine.Random.Range(0, category.clips.Length)];
            source.loop = category.loop;
            source.volume = category.volume;
            source.Play();
        }

        public void Stop(SFx _sfx)
        {
            Stop((int)_sfx);
        }

        public void Stop(int _id)
        {
            SoundCategory category = Find(_id);
            if (category == null || category.clips == null)
                return;

            for (int i = 0, l = sources.Count; i < l; i++)
                if (sources[i].isPlaying && Array.IndexOf(category.clips, sources[i].clip) >= 0)
                    sources[i].Stop();
        }

        private SoundCategory Find(int _id)
        {
            // The first category with the id wins; a later duplicate is never reached.
            for (int i = 0, l = data.categories.Length; i < l; i++)
                if (data.categories[i].id == _id)
                    return data.categories[i];
            return null;
        }

        private AudioSource FreeSource()
        {
            // A source that has finished or was stopped is reused before any new one is made.
            for (int i = 0, l = sources.Count; i < l; i++)
                if (!sources[i].isPlaying)
                    return sources[i];

            // With maxPlay 3 and three sources all playing, this returns null.
            if (sources.Count >= data.maxPlay)
                return null;

            AudioSource source = gameObject.AddComponent<AudioSource>();
            sources.Add(source);
            return source;
        }
    }
}
