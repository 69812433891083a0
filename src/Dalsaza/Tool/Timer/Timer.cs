using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.Tool.Timer
{
    /// <summary>
    /// A saved countdown: Save starts the period now (the start, as DateTime ticks, is kept in
    /// PlayerPrefs under key, so it survives a restart); LateUpdate calls ready once the period has
    /// passed and clears the start.
    /// </summary>
    [Serializable]
    public class Timer
    {
        public string key = "Timer";
        public float period = 86400;

        private UnityAction<int> ready;

        public void Init(UnityAction<int> _ready)
        {
            ready = _ready;
        }

        public void Save()
        {
            PlayerPrefs.SetString(key, DateTime.Now.Ticks.ToString());
        }

        public void LateUpdate()
        {
            if (!running)
                return;
            if (remind > 0)
                return;

            PlayerPrefs.DeleteKey(key);
            if (ready != null)
                ready.Invoke(0);
        }

        /// <summary>
        /// The time left as hh:mm:ss, "00:00:00" when the timer is not running.
        /// </summary>
        public string TimeRemindStr
        {
            get
            {
                int seconds = running ? (int)Math.Ceiling(Math.Max(0, remind)) : 0;
                return (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
            }
        }

        private bool running
        {
            get
            {
                long ticks;
                return PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), out ticks);
            }
        }

        /// <summary>
        /// Seconds left of the period; zero or less once it has passed.
        /// </summary>
        private double remind
        {
            get
            {
                DateTime start = new DateTime(long.Parse(PlayerPrefs.GetString(key)));
                return period - (DateTime.Now - start).TotalSeconds;
            }
        }
    }
}
