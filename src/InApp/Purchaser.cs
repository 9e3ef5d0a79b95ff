using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using eSavca.Utils.Singletons;
using System;
using Database.PlayerData;
using eSavca.EventSystem.Streams;
using eSavca.Observer;

namespace InApp
{
	public class Purchaser : SingletonMonoBehaviour<Purchaser>, IStoreListener
	{ 
		//Список номенклатуры товаров вместе с идентификаторами
		public enum InAppEnum {Crystals_1 = 0, Crystals_2 = 1, Crystals_3 = 2, Crystals_4 = 3, Crystals_5 = 4, Crystals_6 = 5}

		public struct InAppStruct
		{
			public string ID;
			public float Cost;
			public int YouGetCrystals;
		}

		public readonly Dictionary<InAppEnum, InAppStruct> InAppDic = new Dictionary<InAppEnum, InAppStruct>() {
			{InAppEnum.Crystals_1, new InAppStruct(){ID = "diamond.1", YouGetCrystals = 50, Cost = 1.99f}},
			{InAppEnum.Crystals_2, new InAppStruct(){ID = "diamond.2", YouGetCrystals = 300, Cost = 4.99f}},
			{InAppEnum.Crystals_3, new InAppStruct(){ID = "diamond.3", YouGetCrystals = 750, Cost = 9.99f}},
			{InAppEnum.Crystals_4, new InAppStruct(){ID = "diamond.4", YouGetCrystals = 1550, Cost = 19.99f}},
			{InAppEnum.Crystals_5, new InAppStruct(){ID = "diamond.5", YouGetCrystals = 4060, Cost = 49.99f}},
			{InAppEnum.Crystals_6, new InAppStruct(){ID = "diamond.6", YouGetCrystals = 8700, Cost = 99.99f}}
		};

		private string _keyRSA = 
			"<RSAKeyValue><Modulus>GOOGLE_PLAY_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		private string _guardID = string.Empty;
	
		void Start()
		{
			// Если процесс закупок не был проинциализирован - то инициализирем его
			if (m_StoreController == null) { InitializePurchasing(); }
		}

		// Инициализация процесса закупок в IAP
		public void InitializePurchasing()
		{
			// Если процесс был раннее инициализирован - пропускаем
			if (IsInitialized()) { return;}
			
			// Создание пакета продуктов..
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			//Инициализация доступных продуктов
			builder.AddProduct(InAppDic[InAppEnum.Crystals_1].ID, ProductType.Consumable);
			builder.AddProduct(InAppDic[InAppEnum.Crystals_2].ID, ProductType.Consumable);
			builder.AddProduct(InAppDic[InAppEnum.Crystals_3].ID, ProductType.Consumable);
			builder.AddProduct(InAppDic[InAppEnum.Crystals_4].ID, ProductType.Consumable);
			builder.AddProduct(InAppDic[InAppEnum.Crystals_5].ID, ProductType.Consumable);
			builder.AddProduct(InAppDic[InAppEnum.Crystals_6].ID, ProductType.Consumable);

			// Непосредственное добавление пакета IAP
			UnityPurchasing.Initialize(this, builder);
		}

		public bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		public void BuyCrystals(InAppEnum type)
		{
			// Непосредственная покупка продукта..
			BuyProductID( InAppDic[type].ID);
		}


		private void BuyProductID(string productId)
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					_guardID = System.Guid.NewGuid().ToString("N");
					m_StoreController.InitiatePurchase(product,_guardID);
				}
				else
				{
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		}


		// Восстановить покупки
		public void RestorePurchases()
		{
			// If Purchasing has not yet been set up ...
			if (!IsInitialized())
			{
				Debug.Log("RestorePurchases FAIL. Not initialized.");
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
			    Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log ("RestorePurchases started ...");
				
				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
				
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions((result) => 
				                          {
					Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			}
			else
			{
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		//
		// --- IStoreListener
		//
		// Ссылки на поставщика товаром IAP
		private static IStoreController m_StoreController;
		// Ссылка на расширение поставщика товаров IAP
		private static IExtensionProvider m_StoreExtensionProvider; 
		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("OnInitialized: PASS");

			// Сохраняем ссылки для IAP
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

		public void OnInitializeFailed (InitializationFailureReason error)
		{
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			bool verificationBought = false;
#if UNITY_ANDROID && !UNITY_EDITOR
			if(!verificationBought)
			{
				Dictionary<string, object> receipt = (Dictionary<string, object>)MiniJson.JsonDecode(args.purchasedProduct.receipt);
				Dictionary<string, object> json = (Dictionary<string, object>)MiniJson.JsonDecode(receipt["Payload"].ToString());

				string receiptAG = json["json"].ToString();
				string signatureAG = json["signature"].ToString();
				if(GooglePurchaseGuard.Verify(receiptAG, signatureAG, _keyRSA))
				{
					verificationBought = true;
				}
				else
				{
					verificationBought = false;
					GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg, new Pack(){Parameters = new object[]{"PurchaseGuard : fail to pass!", 3f}});
				}
			}
#else
			verificationBought = true;
#endif
			// Определяем какой продукт куплен и добавляем криптокалюты
			if (verificationBought)
			{
				_guardID = string.Empty;
				if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_1].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_1].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_1].Cost);
				}
				else if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_2].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_2].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_2].Cost);
				}
				else if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_3].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_3].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_3].Cost);
				}
				else if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_4].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_4].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_4].Cost);
				}
				else if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_5].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_5].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_5].Cost);
				}
				else if (String.Equals(args.purchasedProduct.definition.id, InAppDic[InAppEnum.Crystals_6].ID, StringComparison.Ordinal))
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.AddCurrency(CurrencyType.Crystals, InAppDic[InAppEnum.Crystals_6].YouGetCrystals, null);
					SingletonEMonoBehaviour<FirebaseRDB>.Instance.RegBuyer(InAppDic[InAppEnum.Crystals_6].Cost);
				}
				// Unrecognized product
				else
				{
					String msg = "ProcessPurchase: FAIL. Unrecognized product: " + args.purchasedProduct.definition.id;
					GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg, new Pack(){Parameters = new object[]{msg, 3f}});
				}
			}
			// Возвращаем обработку покупок (засчитана)
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, @failureReason));
		}
	}
}
