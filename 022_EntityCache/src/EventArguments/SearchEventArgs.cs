/*
 * Event data that carries one search string, set in the constructor and read-only afterwards.
 */
using System;

namespace EntityCache.EventArguments
{
	public class SearchEventArgs : EventArgs
	{
		public string SearchString { get; private set; }

		public SearchEventArgs(string searchString)
		{
			SearchString = searchString;
		}
	}
}
