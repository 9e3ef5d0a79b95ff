/*
 * Buys crystals through the shop's purchaser with a paid receipt supplied. It then checks the
 * local currency, the cloud profile's currency and the spend statistic, which is stored encrypted.
 */
using InApp;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests.Services
{
    public class PurchaseTests : ServicesTest
    {
        public override void Dispose()
        {
            // The receipt is static, so it is cleared before the shared teardown to keep it from
            // reaching the next test.
            UnityPurchasing.PaidReceiptForTests = null;
            base.Dispose();
        }

        /// <summary>The shop asks for the purchaser, which sets up the store on its first frame.</summary>
        private static Purchaser StartShop()
        {
            Purchaser purchaser = Purchaser.Instance;
            Frames(1);
            Assert.True(purchaser.IsInitialized());
            return purchaser;
        }

        [Fact]
        public void APaidPurchaseAddsTheCrystalsAndRecordsTheSpend()
        {
            StartGame();
            // A non-null receipt is what this test gives the store before buying.
            UnityPurchasing.PaidReceiptForTests = "{}";

            StartShop().BuyCrystals(Purchaser.InAppEnum.Crystals_2);

            Assert.Equal(300, Db.UserCurrency[CurrencyType.Crystals]);
            Assert.Equal(300, (int)CloudUser()["Currency"]["Crystals"]);
            Assert.Equal(4.99f, Db.Buyer);
            // Statistic B holds the spend as encrypted text; decrypting it with the same key must
            // give back 4.99, the value Db.Buyer holds.
            Assert.Equal("4.99", B64X.Decrypt((string)CloudUser()["Statistics"]["B"], "ENCRYPTION_KEY_PLACEHOLDER"));
        }
    }
}
