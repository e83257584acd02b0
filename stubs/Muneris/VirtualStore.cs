// Stand-in for the Muneris virtual store (namespace Muneris.VirtualStore): every purchase answers unpaid (failed) unless a test called AndroidNative.PayOnce, which pays one purchase with its receipt.
using System;
using System.Collections.Generic;

namespace Muneris.VirtualStore
{
	public interface IPurchaseStatusCallback : IMunerisCallback
	{
		void OnProductPackagePurchase(ProductPackage productPackage, VirtualStoreException exception);
	}

	public interface IProductMessageCallback : IMunerisCallback
	{
		void OnProductMessageReceive(ProductMessage productMessage);
	}

	public interface ISubscriptionStatusCallback : IMunerisCallback { }
	public interface IVirtualStoreCallback : IMunerisCallback { }

	public class VirtualStoreException : Exception
	{
		public VirtualStoreException(string message) : base(message) { }
	}

	public class Product
	{
		public string Name;
	}

	public class ProductPackage { }

	public class ProductPackageBundle
	{
		public Product Product;
		public int? Quantity;
	}

	public class ProductMessage
	{
		public string Source;
		public object PackageId;
		public string ObjectId;
		public IList<ProductPackageBundle> ProductPackageBundles;
	}

	public class VirtualStore
	{
		public static void Purchase(string packageId)
		{
			global::Muneris.Muneris.Log("store purchase screen: " + packageId);
			string receipt = AndroidNative.TakePayment();
			if (receipt == null)
			{
				global::Muneris.Muneris.Log("purchase of " + packageId + " not paid");
				global::Muneris.Muneris.Send<IPurchaseStatusCallback>(c => c.OnProductPackagePurchase(new ProductPackage(), new VirtualStoreException("Purchase failed")));
				return;
			}
			global::Muneris.Muneris.Log("purchase of " + packageId + " paid (test)");
			ProductMessage m = new ProductMessage
			{
				Source = "iap",
				PackageId = packageId,
				ObjectId = receipt,
				ProductPackageBundles = new List<ProductPackageBundle> { new ProductPackageBundle { Product = new Product { Name = packageId }, Quantity = 1 } }
			};
			global::Muneris.Muneris.Send<IPurchaseStatusCallback>(c => c.OnProductPackagePurchase(new ProductPackage(), null));
			global::Muneris.Muneris.Send<IProductMessageCallback>(c => c.OnProductMessageReceive(m));
		}
	}
}
