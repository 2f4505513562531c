/*
 * Stores a course type and its links to organizations through the OrganizationCourseType join
 * entity.
 */
using System.Collections.Generic;

namespace SharedAppWeb.DbModels
{
    public class CourseType
    {
        public long CourseTypeId { get; set; }
        public string Name { get; set; }
        public virtual ICollection<OrganizationCourseType> OrganizationCourseTypes { get; set; }
    }
}
