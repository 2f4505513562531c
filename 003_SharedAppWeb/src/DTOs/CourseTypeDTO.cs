/*
 * Carries a course type's id and name as a plain transfer object.
 */
namespace SharedAppWeb.DTOs
{
    public class CourseTypeDTO
    {
        public long CourseTypeId { get; set; }
        public string Name { get; set; }
    }
}
