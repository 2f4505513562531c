/*
 * Adds a learner count to the stored result fields for grouped results.
 */
namespace SharedAppWeb.DbModels
{
    public class GroupResultsBase : ResultBase
    {
        public int NumberOfLearners { get; set; }
    }
}
