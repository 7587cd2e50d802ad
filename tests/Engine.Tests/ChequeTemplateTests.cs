using System;
using System.Collections.Generic;
using System.Linq;
using evreRia.LoyaltyProgramEngine.Orders;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor;
using Xunit;

namespace Engine.Tests
{
    public class ChequeTemplateTests
    {
        [Fact]
        public void ChequeTemplateOfTheCampaignRendersTheOrdersSums()
        {
            var pos = new PosData();
            var printService = new LoyaltyEnginePrintService(new RazorPrintService());
            // What the POS keeps of its order: the sum of each line, which the engine's discounts lower.
            var sums = new Dictionary<string, decimal> { ["soup"] = 300m, ["steak"] = 700m };
            var ids = sums.Keys.ToDictionary(k => k, _ => Guid.NewGuid());
            var orderId = Guid.NewGuid();
            var campaign = PosData.Campaign("10% from 500");
            var discount = PosData.Binding(campaign,
                (typeof(OrderPercentDiscountAction), "{\"DiscountPercent\":10}"),
                (typeof(OrderSumCondition), "{\"OrderSum\":500}"));
            var cheque = PosData.Binding(campaign,
                (typeof(PrintChequeAction), "{\"AnonymousChequeText\":\"Sum @Model.Order.SumAfterDiscount, to pay @Model.Order.SumAfterAllDiscounts\"}"));

            // The context is rebuilt from sums on each call, so the engine sees the line sums
            // after the callback lowered them.
            OrderRelatedLoyaltyEngineContext GetContext()
            {
                // Price is the share of 1000 (0.3 gives 300, 0.7 gives 700); s.Value is the sum
                // after discount, which the callback lowers.
                var items = sums.Select(s => new OrderItem(OrderItem.OrderItemType.ProductItem, ids[s.Key], null, null, s.Key, s.Key, "Food", null,
                    1, 1000m * (s.Key == "soup" ? 0.3m : 0.7m), null, null, s.Value, 0, 0, false)).ToList();
                var order = new Order(orderId, AuthType.None, null, items, DateTimeOffset.Now, null, 1000m, null, null, null, 1, null, false, null);
                return pos.Context(order, null, printService, discount, cheque);
            }

            // The callback finds the line by item id and subtracts that item's discounts from its
            // sum.
            var (result, _) = new OrderLoyaltyEngine().GetLoyaltyResultWithContext(GetContext,
                discounts => sums[ids.Single(i => i.Value == discounts.Key).Key] -= discounts.Sum(d => d.DiscountSum));

            // 10% of 1000 is 100, so the cheque shows 1000 before the campaign's discount and 900
            // to pay.
            Assert.Contains("Sum 1000, to pay 900", result.PrintableCommentXml);
        }

        [Fact]
        public void PrintChequeActionTextRendersTheOrder()
        {
            var printService = new LoyaltyEnginePrintService(new RazorPrintService());
            var context = new PosData().Context(PosData.NewOrder(PosData.Item("soup", 300m)), null, printService);

            // The amount renders as "300", with no decimal places.
            Assert.Equal("Sum 300", printService.GetPrintChequeActionText(context, "Sum @Model.Order.SumAfterDiscount"));
        }
    }
}
