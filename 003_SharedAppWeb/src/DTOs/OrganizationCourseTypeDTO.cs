/*
 * Links an organization to a course type by both ids, with optional nested objects for each side.
 */
namespace SharedAppWeb.DTOs
{
    public class OrganizationCourseTypeDTO
    {
        public long OrganizationCourseTypeId { get; set; }
        public long OrganizationId { get; set; }
        public long CourseTypeId { get; set; }
        public OrganizationDTO Organization { get; set; }
        public CourseTypeDTO CourseType { get; set; }
    }
}
