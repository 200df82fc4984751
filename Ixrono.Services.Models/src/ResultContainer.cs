/*
 * Wraps a result of type T together with a list of error messages; success depends only on that
 * list being empty, never on Result.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ixrono.Services.Models
{
    public class ResultContainer<T> where T : new()
    {
        public T Result { get; set; } = new T();

		public List<string> Errors { get; set; } = new List<string>();
        
        public ResultContainer()
        {
        }

        public ResultContainer(string errorMessage)
        {
            // Overwrites the new T created by the initializer, so Result is null for reference
            // types.
            Result = default(T);
            Errors.Add(errorMessage);
        }

        /// <summary>
        /// Kept out of JSON output; gives an empty string when there are no errors.
        /// </summary>
        [JsonIgnore]
        public string ErrorMessages => !HasErrors ? "" : string.Join(", ", Errors);

		public bool Ok => Errors.Count == 0;

		public bool HasErrors => !Ok;
	}
}
