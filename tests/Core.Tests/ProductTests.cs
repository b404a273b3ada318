/*
 * Builds a product with two storage limits of 5 and 3 gigabytes. Checks that limits are summed and
 * gathered per limit type. Also checks that a product collection survives a round trip through its
 * XML.
 */
using System;
using Syriren.Core.Types.Products;
using Xunit;

namespace Core.Tests
{
    public class ProductTests
    {
        private static RegisteredProduct StorageProduct()
        {
            RegisteredProduct product = new RegisteredProduct();
            product.ProductId = Guid.NewGuid();
            product.Name = "Storage";
            // A UTC expiry, so it can be compared after loading.
            product.DateExpires = new DateTime(2030, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            product.ProductLimits.Add(new ProductLimit { LimitTypeId = ProductLimitType.Storage, Unit = 5, UnitId = UnitType.Gigabytes });
            product.ProductLimits.Add(new ProductLimit { LimitTypeId = ProductLimitType.Storage, Unit = 3, UnitId = UnitType.Gigabytes });
            return product;
        }

        [Fact]
        public void LimitsSumByType()
        {
            RegisteredProduct product = StorageProduct();
            // A limit of another type goes between the two storage limits, so sums must filter by
            // type: storage gives 5 + 3 = 8, the other type 100.
            product.ProductLimits.Insert(1, new ProductLimit { LimitTypeId = (ProductLimitType)7, Unit = 100 });
            Assert.Equal(8, product.Sum(ProductLimitType.Storage));
            Assert.Equal(100, product.Sum((ProductLimitType)7));

            ProductLimitList storage = null;
            // IsCapable fills the ref list with the matching limits, here both storage limits, and
            // returns true; a new product with no limits returns false.
            Assert.True(product.IsCapable(ProductLimitType.Storage, ref storage));
            Assert.Equal(2, storage.Count);
            ProductLimitList none = null;
            Assert.False(new RegisteredProduct().IsCapable(ProductLimitType.Storage, ref none));
        }

        [Fact]
        public void CollectionRoundTripsThroughItsXml()
        {
            ProductCollection<RegisteredProduct> products = new ProductCollection<RegisteredProduct>();
            products.Add(StorageProduct());

            // Serialize is a property that returns the XML text.
            string xml = products.Serialize;
            Assert.StartsWith("<RegisteredProducts xmlns=\"urn:syriren-com:core:types:products:productcollection\"", xml);
            ProductCollection<RegisteredProduct> loaded = ProductCollection<RegisteredProduct>.Load(xml);

            Assert.Single(loaded);
            Assert.Equal(products[0].ProductId, loaded[0].ProductId);
            // The loaded date is nullable and is compared in UTC.
            Assert.Equal(products[0].DateExpires, loaded[0].DateExpires.Value.ToUniversalTime());
            Assert.Equal(8, loaded[0].Sum(ProductLimitType.Storage));
            // An empty string loads as an empty collection, not null.
            Assert.Empty(ProductCollection<RegisteredProduct>.Load(""));
        }
    }
}
