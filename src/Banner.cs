using System;

public class Banner
{
    /// <summary>
    /// The answer AdsUnit.Result parses; done grants the reward.
    /// </summary>
    [Serializable]
    public class ResultClass
    {
        public bool done;
    }
}
