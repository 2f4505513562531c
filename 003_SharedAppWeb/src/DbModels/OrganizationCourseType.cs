/*
 * Joins Organization and CourseType, holding both foreign key ids and the matching navigation
 * objects.
 */
namespace SharedAppWeb.DbModels
{
    public class OrganizationCourseType
    {
        public long OrganizationCourseTypeId { get; set; }
        public long OrganizationId { get; set; }
        public long CourseTypeId { get; set; }
        public Organization Organization { get; set; }
        public CourseType CourseType { get; set; }
    }
}
