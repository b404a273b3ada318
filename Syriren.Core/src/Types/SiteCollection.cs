/*
 * List of Site objects that adds lookup by Guid and counts of sites that have assigned products or
 * a given major version. It also returns filtered copies holding the online sites or the Xmpp
 * sites. Each filter is a protected virtual method returning a Predicate<Site>, which the public
 * methods pass to List.FindAll. A subclass can override a predicate to change what the matching
 * count or copy includes.
 */
using System;
using System.Collections.Generic;
using Syriren.Core.Types.Products;

namespace Syriren.Core.Types
{
	public class SiteCollection : List<Site>
	{
		public SiteCollection() : base() { }
		/// <summary>
		/// Copies the items one at a time into the new list, so later changes to s do not affect
		/// this collection.
		/// </summary>
		public SiteCollection(List<Site> s): base()
		{
			foreach (Site site in s)
			{
				base.Add(site);
			}
		}

		/// <summary>
		/// Linear scan that returns the first Site with that Guid, or null when none matches.
		/// </summary>
		public Site this[Guid siteId]
		{
			get
			{
				foreach (Site site in this)
				{
					if (site.SiteGuid == siteId)
						return site;
				}

				return null;
			}
		}

		public int CountSubscribed
		{
			get
			{
				int count = 0;

				foreach (Site site in this)
				{
					// A site counts as subscribed only when AssignedProducts is non-null and
					// non-empty.
					if (site.AssignedProducts != null && site.AssignedProducts.Count > 0)
						++count;
				}

				return count;
			}
		}

		protected virtual Predicate<Site> HasVersionGreaterThanOrEqualTo(int Major)
		{
			// The anonymous method captures Major, so each returned predicate keeps the threshold
			// it was built with.
			Predicate<Site> predicate = delegate(Site s)
			{
				return s.Major >= Major;
			};
			return predicate;
		}
		protected virtual Predicate<Site> HasVersionLessThanOrEqualTo(int Major)
		{
			Predicate<Site> predicate = delegate(Site s)
				{
					return s.Major <= Major;
				};
			return predicate;
		}
		protected virtual Predicate<Site> HasVersionEqualTo(int Major)
		{
			Predicate<Site> predicate = delegate(Site s)
			{
				return s.Major == Major;
			};
			return predicate;
		}

		public int CountVersionGreaterThanOrEqualTo(int Major)
		{
			return FindAll(HasVersionGreaterThanOrEqualTo(Major)).Count;
		}
		public int CountVersionLessThanOrEqualTo(int Major)
		{
			return FindAll(HasVersionLessThanOrEqualTo(Major)).Count;
		}
		public int CountVersionEqualTo(int Major)
		{
			return FindAll(HasVersionEqualTo(Major)).Count;
		}

		protected virtual Predicate<Site> OnlineStatus(bool isOnline)
		{
			Predicate<Site> predicate = delegate(Site s)
				{
					return s.Online == isOnline;
				};
			return predicate;
		}
		protected virtual Predicate<Site> Xmpp(bool isXmpp)
		{
			Predicate<Site> predicate = delegate(Site s)
				{
					return s.IsXmpp == isXmpp;
				};
			return predicate;
		}
		public SiteCollection XmppSites()
		{
			// FindAll returns a plain List<Site>, which the constructor copies into a new
			// SiteCollection. The Site objects themselves are shared, not cloned.
			return new SiteCollection(FindAll(Xmpp(true)));
		}
		public SiteCollection OnlineSites()
		{
			return new SiteCollection(FindAll(OnlineStatus(true)));
		}
	}
}
