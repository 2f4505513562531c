/*
 * Plain holder of country, state and city strings for a location.
 */
namespace QCPRClassroom.Models
{
    public class LearnerLocationData
    {
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
    }
}
