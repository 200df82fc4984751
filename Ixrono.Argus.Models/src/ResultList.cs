using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// A Result list with a generic Classtype as underlying Class
	/// </summary>
	/// <typeparam name="TClass"></typeparam>
	public class ResultList<TClass> where TClass : class
	{
		/// <summary>
		/// creates a new and empty ResultList
		/// </summary>
		public ResultList()
		{
			// Create a resultList with an empty list
			Items = new List<TClass>();
		}

        /// <summary>
        /// Nullable so that "count not computed" can be told apart from zero. It need not equal
        /// Items.Count, for example with paged results.
        /// </summary>
        public int? TotalCount { get; set; }

        /// <summary>
        /// List with all the items that were found by the search query
        /// </summary>
        public List<TClass> Items { get; set; }
	}
}
