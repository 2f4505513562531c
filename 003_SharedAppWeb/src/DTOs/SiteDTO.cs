/*
 * Describes a site for display and editing: name, activity totals, address, coordinates, owning
 * organization and Heartsaver pin code settings, plus a mode that marks it as new or being edited.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SharedAppWeb.DTOs
{
    public class SiteDTO
    {
        /// <summary>
        /// Nullable here, while the stored Site uses a plain long key.
        /// </summary>
        public long? SiteId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset LastDataRecieved { get; set; }
        public long TotalLearners { get; set; }
        public int Compressions { get; set; }
        public int Ventilations { get; set; }

        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string ZipCode { get; set; }
        public string StreetName { get; set; }
        public string HouseNumber { get; set; }
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }


        public long OrganizationId { get; set; }
        public bool ShowHeartsaverPinCode { get; set; }

        public SiteDTOMode Mode { get; set; }

        /// <summary>
        /// The Display attribute sets the label that generated forms and validation messages show
        /// for this field.
        /// </summary>
        [Display(Name = "Heartsaver Pincode")]
        public string HeartsaverPinCode { get; set; }
    }

    /// <summary>
    /// New is zero, so a SiteDTO whose Mode is never set counts as new.
    /// </summary>
    public enum SiteDTOMode
    {
        New = 0,
        Edit = 1
    }

}
