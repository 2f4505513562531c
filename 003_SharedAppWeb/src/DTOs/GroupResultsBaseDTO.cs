/*
 * Adds a learner count to the shared result fields for grouped results.
 */
namespace SharedAppWeb.DTOs
{
    public class GroupResultsBaseDTO : ResultBaseDTO
    {
        public int NumberOfLearners { get; set; }
    }
}
