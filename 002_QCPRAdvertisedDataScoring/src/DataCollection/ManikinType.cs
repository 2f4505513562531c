using System;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    [Serializable]
    public enum ManikinType
    {
        LittleAnne = 0,
        LittleBaby = 1,
        // Other names for the same two types: Adult is the group-level type when LittleBaby scoring is not
        // chosen, AdultManikin and InfantManikin are the app's names
        Adult = LittleAnne,
        AdultManikin = LittleAnne,
        InfantManikin = LittleBaby,
    }
}
