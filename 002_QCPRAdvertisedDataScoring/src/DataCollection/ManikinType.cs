using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable]
    public enum ManikinType
    {
        LittleAnne = 0,
        LittleBaby = 1,
    }
}
