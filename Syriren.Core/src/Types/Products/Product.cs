/*
 * Product record holding identity, pricing, licensing, category, limits and a site assignment,
 * serializable by both the binary formatter and XmlSerializer. The enum-typed license and category
 * are exposed to XML as strings whose setters fall back to a default on unknown names. Equality
 * and default ordering use ProductId alone, and the nested ProductComparer lets callers sort by
 * other fields. The binary formatter drops both site fields. XmlSerializer ignores the Site object
 * but writes CurrentlyActiveSiteGuid.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syriren.Core.Interfaces.Products;
using System.Security;
using System.ComponentModel;

namespace Syriren.Core.Types.Products
{
	[Serializable]
	public class Product : ICloneable, IComparable<Product>,
		IEquatable<Product>, IProductCapability
	{
		private Guid _productId;
		private Guid? _registerHelpId;
		private string _name;
		private string _description;
		private string _sku;
		private LicenseType _licenseId;
		private ProductCategory _categoryId;
		private bool _isRegister;
		private bool _isActive;
		private ProductLimitList _limits;
		private string _productUrl;
		private decimal _priceAnnual;
		private Product _parentProduct;
		private DateTime _siteActivatedDate;
		private bool _isUnvailable;
		private int _itemSort;
		private int _discountPercentage;

		/// <summary>
		/// This field is excluded from binary serialization; XML output keeps the assignment only
		/// through the CurrentlyActiveSiteGuid property.
		/// </summary>
		[NonSerialized]
		private Site _currentSite;
		[NonSerialized]
		private Guid? _currentSiteGuid;

		public static ProductComparer GetComparer()
		{
			return new ProductComparer();
		}

		/// <summary>
		/// Starting with an empty limit list lets Sum and IsCapable enumerate it right after
		/// construction.
		/// </summary>
		public Product()
		{
			this._limits = new ProductLimitList();
		}

		[XmlAttribute(AttributeName = "productId")]
		public Guid ProductId
		{
			get
			{
				return _productId;
			}
			set
			{
				_productId = value;
			}
		}

		public ProductLimitList ProductLimits
		{
			get { return _limits; }
			set { _limits = value; }
		}

		public Guid? RegisterHelpId
		{
			get { return _registerHelpId; }
			set { _registerHelpId = value; }
		}

		[XmlIgnore]
		public int DiscountPercentage
		{
			get
			{
				return _discountPercentage;
			}
			set
			{
				// Out-of-range values become 0 rather than being clamped; for example, 150 stores
				// 0, not 100.
				if (value >= 0 && value <= 100)
					_discountPercentage = value;
				else
					_discountPercentage = 0;
			}
		}

		[XmlAttribute(AttributeName = "productName")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string StoreTitle
		{
			get
			{
				// A zero or negative price shows only the name. A price of 49.5 shows as the name
				// followed by " - $49.5/yr", using the decimal's current-culture text.
				if (_priceAnnual <= 0)
					return _name;
				else
					return _name + " - $" + _priceAnnual + "/yr";
			}
		}

		[XmlIgnore]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		[XmlAttribute(AttributeName = "productSku")]
		public string Sku
		{
			get { return _sku; }
			set { _sku = value; }
		}

		[XmlIgnore]
		public LicenseType LicenseId
		{
			get { return _licenseId; }
			set { _licenseId = value; }
		}

		/// <summary>
		/// This is the XML form of LicenseId. Enum.Parse throws ArgumentException for unknown or
		/// empty names, and that maps to NoLicensing. A null value raises ArgumentNullException, a
		/// subclass, so it maps the same way. Numeric text such as "7" parses even when no member
		/// has that value.
		/// </summary>
		[XmlAttribute(AttributeName = "LicenseId")]
		public string LicenseIdString
		{
			get
			{
				return _licenseId.ToString();
			}
			set
			{
				try
				{
					_licenseId = (LicenseType)Enum.Parse(typeof(LicenseType), value);
				}
				catch (ArgumentException)
				{
					_licenseId = LicenseType.NoLicensing;
				}
			}
		}

		[XmlIgnore]
		public ProductCategory CategoryId
		{
			get { return _categoryId; }
			set { _categoryId = value; }
		}

		/// <summary>
		/// Same pattern as LicenseIdString, with Uncategorized as the fallback.
		/// </summary>
		[XmlAttribute(AttributeName = "CategoryId")]
		public string CategoryIdString
		{
			get
			{
				return _categoryId.ToString();
			}
			set
			{
				try
				{
					_categoryId = (ProductCategory)Enum.Parse(typeof(ProductCategory), value);
				}
				catch (ArgumentException)
				{
					_categoryId = ProductCategory.Uncategorized;
				}
			}
		}

		[XmlIgnore]
		public bool IsRegister
		{
			get { return _isRegister; }
			set { _isRegister = value; }
		}
		[XmlIgnore]
		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}
		public string ProductUrl
		{
			get { return _productUrl; }
			set { _productUrl = value; }
		}
		public decimal PriceAnnual
		{
			get { return _priceAnnual; }
			set { _priceAnnual = value; }
		}
		/// <summary>
		/// Example: a price of 200 with DiscountPercentage 15 gives 200 - 30 = 170. The setter
		/// already limits the percentage to 0 through 100.
		/// </summary>
		public decimal AdjustedPrice
		{
			get
			{
				return _priceAnnual - ((_priceAnnual * Convert.ToDecimal(DiscountPercentage)) / 100);
			}
		}
		public Product ParentProduct
		{
			get { return _parentProduct; }
			set { _parentProduct = value; }
		}
		public long Sum(ProductLimitType limitType)
		{
			return ProductLimits.Sum(limitType);
		}
		[XmlIgnore]
		public bool IsUnavailable
		{
			get { return _isUnvailable; }
			set { _isUnvailable = value; }
		}
		public bool HasAssignedSite
		{
			get
			{
				return (CurrentlyActiveSite != null);
			}
		}
		[XmlIgnore]
		public Site CurrentlyActiveSite
		{
			get { return _currentSite; }
			set { _currentSite = value; }
		}
		public DateTime SiteActivatedDate
		{
			get { return _siteActivatedDate; }
			set { _siteActivatedDate = value; }
		}
		public Guid? CurrentlyActiveSiteGuid
		{
			// Reading refreshes the cached Guid from the assigned Site when there is one. The
			// cache therefore keeps the last site's Guid after CurrentlyActiveSite is set back to
			// null.
			get
			{
				if (_currentSite == null)
					return _currentSiteGuid;
				else
				{
					_currentSiteGuid = _currentSite.SiteGuid;
					return _currentSiteGuid;
				}
			}
			set
			{
				_currentSiteGuid = value;
			}
		}
		[XmlIgnore]
		public int ItemSort
		{
			get { return _itemSort; }
			set { _itemSort = value; }
		}

		#region ICloneable Members
		/// <summary>
		/// MemberwiseClone is shallow, so the copy shares ProductLimits, ParentProduct and the
		/// current Site with the original.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		#endregion

		#region IComparable<Product> Members
		/// <summary>
		/// Default ordering is by ProductId only, and other must be non-null.
		/// </summary>
		public int CompareTo(Product other)
		{
			return this.ProductId.CompareTo(other.ProductId);
		}
		public int CompareTo(Product other, ProductComparer.ComparisonType which)
		{
			switch (which)
			{
				case ProductComparer.ComparisonType.ProductId:
					return this.ProductId.CompareTo(other.ProductId);
				case ProductComparer.ComparisonType.Name:
					// Name and Sku use instance CompareTo, which throws when this product's value
					// is null. Description uses string.Compare, which orders null first.
					return this.Name.CompareTo(other.Name);
				case ProductComparer.ComparisonType.Sku:
					return this.Sku.CompareTo(other.Sku);
				case ProductComparer.ComparisonType.Description:
					return string.Compare(this.Description, other.Description);
				case ProductComparer.ComparisonType.AssignedSite:
					// If either product has no site Guid, the pair falls through to 0 and compares
					// as equal.
					if (CurrentlyActiveSiteGuid != null && other.CurrentlyActiveSiteGuid != null)
						return CurrentlyActiveSiteGuid.Value.CompareTo(other.CurrentlyActiveSiteGuid.Value);
					break;
			}
			return 0;
		}
		#endregion

		#region IProductCapability Members
		/// <summary>
		/// Matching limits are appended to the caller's list rather than replacing it. The result
		/// is true whenever the list ends non-empty, including entries present before the call.
		/// </summary>
		public bool IsCapable(ProductLimitType limitType, ref ProductLimitList limits)
		{
			if (limits == null)
				limits = new ProductLimitList();

			foreach (ProductLimit limit in this.ProductLimits)
			{
				if (limit.LimitTypeId == limitType)
				{
					limits.Add(limit);
				}
			}

			return limits.Count > 0;
		}
		#endregion

		#region IEquatable<Product> Members
		/// <summary>
		/// Equality is by ProductId alone, and other must be non-null.
		/// </summary>
		public bool Equals(Product other)
		{
			return ProductId == other.ProductId;
		}
		#endregion

		/// <summary>
		/// This comparer forwards to CompareTo(other, Comparison). Comparison starts as ProductId
		/// because that enum member is 0, the field's default.
		/// </summary>
		public class ProductComparer : IComparer<Product>
		{
			private ComparisonType whichComparison;

			public bool Equals(Product lhs, Product rhs)
			{
				return this.Compare(lhs, rhs) == 0;
			}
			public int GetHashCode(Product e)
			{
				return e.GetHashCode();
			}

			#region IComparer<Product> Members
			public int Compare(Product lhs, Product rhs)
			{
				return lhs.CompareTo(rhs, this.Comparison);
			}
			#endregion

			public ComparisonType Comparison
			{
				get
				{
					return whichComparison;
				}
				set
				{
					whichComparison = value;
				}
			}

			public enum ComparisonType
			{
				ProductId = 0,
				Sku,
				Name,
				Description,
				AssignedSite,
			}
		}
	}
}
