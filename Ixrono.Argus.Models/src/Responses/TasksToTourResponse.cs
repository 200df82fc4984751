/*
 * Response holding one Tour object.
 */
namespace Ixrono.Argus.Models.Responses
{
    public class TasksToTourResponse
    {
        public Tour Tour { get; set; }
    }
}
