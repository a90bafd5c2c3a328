/*
 * Event data that carries a list of PostBusiness items; the constructor stores the caller's list
 * reference as it is.
 */
using EntityCache.Business.Global;
using System;
using System.Collections.Generic;

namespace EntityCache.EventArguments
{
	public class PostEventArgs : EventArgs
	{
		public List<PostBusiness> Posts { get; private set; }

		public PostEventArgs(List<PostBusiness> data)
		{
			Posts = data;
		}
	}
}
