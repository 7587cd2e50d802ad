using System;
using System.Collections.Generic;
using System.Linq;
using evreRia.LoyaltyProgramEngine.Orders;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor;
using LoyaltyProgramEngine.WalletOperations;
using Xunit;

namespace Engine.Tests
{
    public class OrderLoyaltyEngineTests
    {
        private readonly PosData pos = new PosData();

        [Fact]
        public void SatisfiedCampaignSpreadsItsDiscountOverTheItems()
        {
            var soup = PosData.Item("soup", 300);
            var steak = PosData.Item("steak", 700);
            var binding = PosData.Binding(PosData.Campaign("10% from 500"),
                (typeof(OrderPercentDiscountAction), "{\"DiscountPercent\":10}"),
                (typeof(OrderSumCondition), "{\"OrderSum\":500}"));

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(soup, steak), null, null, binding), _ => { });

            var discounts = result.Operations.OfType<FixedSumDiscountOperation>().ToDictionary(o => o.OrderItemId.Value, o => o.DiscountSum);
            Assert.Equal(30m, discounts[soup.Id]);
            Assert.Equal(70m, discounts[steak.Id]);
            Assert.Equal(100m, result.DiscountMarketingCampaigns.Single().TotalDiscount);
        }

        [Fact]
        public void OrderFixedSumDiscountIsSpreadToTheCentAndSumsToTheWhole()
        {
            var items = new[] { PosData.Item("soup", 100), PosData.Item("salad", 100), PosData.Item("tea", 100) };
            var binding = PosData.Binding(PosData.Campaign("100 off"), (typeof(OrderFixedSumDiscountAction), "{\"DiscountSum\":100}"));

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(items), null, null, binding), _ => { });

            var discounts = result.Operations.OfType<FixedSumDiscountOperation>().Select(o => o.DiscountSum).OrderBy(d => d).ToArray();
            Assert.Equal(new[] { 33.33m, 33.33m, 33.34m }, discounts);
        }

        [Fact]
        public void UnsatisfiedConditionGivesNoDiscount()
        {
            var binding = PosData.Binding(PosData.Campaign("10% from 2000"),
                (typeof(OrderPercentDiscountAction), "{\"DiscountPercent\":10}"),
                (typeof(OrderSumCondition), "{\"OrderSum\":2000}"));

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(PosData.Item("soup", 300), PosData.Item("steak", 700)), null, null, binding), _ => { });

            Assert.Empty(result.Operations.OfType<AbstractBaseDiscountOperation>());
            Assert.Empty(result.DiscountMarketingCampaigns);
        }

        [Fact]
        public void RefillActionPutsBonusesOnTheGuestsWallet()
        {
            var wallet = new WalletInfo(Guid.NewGuid(), "Bonuses", ProgramType.Bonus, true, RefillType.FullSum);
            pos.Wallets[wallet.Id] = wallet;
            var guest = PosData.NewGuest();
            var binding = PosData.Binding(PosData.Campaign("5% back", wallet.Id),
                (typeof(RefillWalletPercentAction), "{\"RefillPercent\":5}"),
                (typeof(OrderSumCondition), "{\"OrderSum\":100}"));

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(PosData.Item("soup", 300), PosData.Item("steak", 700)), guest, null, binding), _ => { });

            var refill = Assert.Single(result.Operations.OfType<AddMoneyInWalletOperation>());
            Assert.Equal(50m, refill.Sum);
            Assert.Equal(guest.Id, refill.GuestId);
            var balanceOperation = Assert.IsType<RefillWalletInfo>(Assert.Single(result.BalanceOperations));
            Assert.Equal(wallet.Id, balanceOperation.BalanceInfo.Wallet.Id);
            Assert.Equal(50m, balanceOperation.Sum);
        }

        [Fact]
        public void BonusActionSendsItsWebHookWithoutANotificationText()
        {
            var wallet = new WalletInfo(Guid.NewGuid(), "Bonuses", ProgramType.Bonus, true, RefillType.FullSum);
            pos.Wallets[wallet.Id] = wallet;
            var binding = PosData.Binding(PosData.Campaign("10 for a visit", wallet.Id),
                (typeof(AdditionalBonusFixedSumAction), "{\"BonusValue\":10,\"Notifications\":{\"Text\":\"\"},\"Push\":{\"UseCustom\":true,\"Text\":\"Ten bonuses\"}}"));
            var printService = new LoyaltyEnginePrintService(new RazorPrintService());

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(PosData.Item("soup", 300)), PosData.NewGuest(), printService, binding), _ => { });

            Assert.Equal("Ten bonuses", Assert.Single(result.Operations.OfType<SendWebHookOperation>()).NotificationText);
        }

        [Fact]
        public void PresentBonusGivesNoMoreGiftsThanTheWalletPaysFor()
        {
            var wallet = new WalletInfo(Guid.NewGuid(), "Bonuses", ProgramType.Bonus, true, RefillType.FullSum);
            pos.Wallets[wallet.Id] = wallet;
            pos.Balances[wallet.Id] = 100m;
            var teas = new[] { PosData.Item("tea", 100), PosData.Item("tea", 100), PosData.Item("tea", 100) };
            var binding = PosData.Binding(PosData.Campaign("a tea for 100 bonuses", wallet.Id),
                (typeof(PresentBonusAction), "{\"Items\":[{\"Code\":\"tea\"}],\"WithdrawFromWalletOnUse\":true,\"WithdrawalMultiplier\":100}"),
                (typeof(OrderSumCondition), "{\"OrderSum\":100,\"MultiplicityEnabled\":true}"));

            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(
                () => pos.Context(PosData.NewOrder(teas.Append(PosData.Item("cake", 400)).ToArray()), PosData.NewGuest(), null, binding), _ => { });

            Assert.Single(result.Operations.OfType<FreeProductOperation>());
            Assert.Equal(-100m, Assert.Single(result.Operations.OfType<AddMoneyInWalletOperation>()).Sum);
        }

        [Fact]
        public void SizedComboRefusesAnItemWithAForbiddenModifier()
        {
            var group = Guid.NewGuid();
            var combo = new ExternalComboAction();
            combo.FromString("{\"Name\":\"Tea combo\",\"PriceModificationType\":\"FixedPrice\",\"PriceModificationQuantity\":50,\"SizeScale\":{\"Sizes\":[\"L\"]},"
                + "\"Groups\":[{\"Id\":\"" + group + "\",\"Products\":[{\"Type\":\"Product\",\"Mask\":\"tea\",\"ForbiddenModifiers\":\"sugar\"}]}]}");
            var tea = PosData.Item("tea", 100);
            var sugar = new OrderItem(OrderItem.OrderItemType.Modifier, Guid.NewGuid(), tea.Id, null, "sugar", "sugar", "Food", null, 1, 0, null, null, 0, 0, 0, false);

            var result = combo.CalculateComboPrice(new Dictionary<Guid, OrderItem[]> { [group] = new[] { tea, sugar } }, 0.01m, 2, false, "L");

            Assert.Equal(group, Assert.Single(result.IncorrectlyFilledGroups));
        }

        [Fact]
        public void CommonModifierOfACompoundDoesNotSplitItsComponents()
        {
            var pizza = Guid.NewGuid();
            OrderItem Part(OrderItem.OrderItemType type, string code, decimal amount, decimal sum) => new OrderItem(type, Guid.NewGuid(), pizza, null,
                code, code, "Food", null, amount, sum, null, null, sum, 0, 0, false);
            var items = new[]
            {
                Part(OrderItem.OrderItemType.CompoundComponent, "margherita", 0.5m, 300),
                Part(OrderItem.OrderItemType.CompoundComponent, "pepperoni", 0.5m, 200),
                Part(OrderItem.OrderItemType.CommonModifier, "thin crust", 1, 50),
            };

            var loyaltyItems = LoyaltyOrderItemConverter.Convert(items, 0.01m, 2);

            foreach (var half in items.Take(2))
            {
                var item = Assert.Single(loyaltyItems, i => i.SourceItemId == half.Id);
                Assert.Equal(0.5m, item.Amount);
                Assert.Equal(half.SumAfterDiscount, item.SumForDiscounts);
            }
        }
    }
}
