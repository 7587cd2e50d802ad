using System;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Synchronization.Jobs;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quartz;
using Quartz.Impl;
using Xunit;

namespace Host.Tests
{
    public sealed class PosHostTests : IClassFixture<PosHost>
    {
        private readonly PosHost host;

        public PosHostTests(PosHost host)
        {
            this.host = host;
        }

        [Fact]
        public void ConfiguredUserGetsAccessToken()
        {
            Assert.False(string.IsNullOrEmpty(host.GetAccessToken()));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var response = host.GetAccessToken("wrong-password");

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Contains("Wrong user name", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void CallWithoutTokenIsRefused()
        {
            var response = host.Post("QuarimexService/checkin", CheckinRequest(NewOrder()), null);

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public void CheckedInOrderGetsGuestAndLoyaltyResult()
        {
            var order = NewOrder();

            var response = host.Post("QuarimexService/checkin", CheckinRequest(order), host.GetAccessToken());

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var result = PosHost.Read<CheckinResult>(response);
            Assert.NotNull(result.UserData);
            Assert.NotNull(result.LoyaltyResult.ProgramResults);
            Assert.Equal(host.GuestId, Repositories.Order.GetById(order.Id).GuestId);
        }

        [Fact]
        public void ClosedOrderLeavesTransactionForMain()
        {
            var token = host.GetAccessToken();
            var order = NewOrder();
            Assert.Equal(HttpStatusCode.OK, host.Post("QuarimexService/checkin", CheckinRequest(order), token).StatusCode);

            var response = host.Post("QuarimexService/close", new CloseRequest(order, null), token);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotNull(PosHost.Read<CloseResult>(response).LoyaltyResult);
            Assert.True(host.SessionManager.CallTransacted(session => Repositories.Transaction.IsOrderClosed(session, order.Id)));
        }

        [Fact]
        public void UpdatedOrderWithTwoLinesWithoutIdsIsStored()
        {
            var order = NewOrder();
            order.Items = new[]
            {
                order.Items[0],
                new OrderItem { ProductCode = "CAKE", ProductName = "Cake", Amount = 1, Sum = 200, SumAfterDiscount = 200, Tags = new string[0] },
            };
            var request = new UpdateOrderRequest(order, null, new Guid[0], null, null, ChequeGenerationMode.None, DiscountsMode.Apply);

            var response = host.Post("QuarimexService/updateOrder", request, host.GetAccessToken());

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(2, Repositories.Order.GetById(order.Id).Items.Count);
        }

        [Fact]
        public void JobFailingBelowItsRefireCountIsRefired()
        {
            var scheduler = new StdSchedulerFactory(new NameValueCollection { ["quartz.scheduler.instanceName"] = "RefireTest" }).GetScheduler().Result;
            scheduler.Start().Wait();
            try
            {
                scheduler.ScheduleJob(JobBuilder.Create<FailingOnceJob>().Build(), TriggerBuilder.Create().StartNow().Build()).Wait();

                SpinWait.SpinUntil(() => FailingOnceJob.Runs >= 2, TimeSpan.FromSeconds(10));
                Assert.Equal(2, FailingOnceJob.Runs);
            }
            finally
            {
                scheduler.Shutdown(true).Wait();
            }
        }

        [Fact]
        public void RequestForAnOrderDropsTheResultCachedWhileItWaitedForTheOrder()
        {
            var cache = new OperativeCacheProvider(null, TimeSpan.FromMinutes(1));
            var orderId = Guid.NewGuid();
            var first = new OrderRequest { RequestId = orderId, OrderId = orderId };
            var second = new OrderRequest { RequestId = Guid.NewGuid(), OrderId = orderId };
            var firstInside = new ManualResetEventSlim();
            var releaseFirst = new ManualResetEventSlim();
            var handler = new CachingHandler<OrderRequest, string>(new OrderHandler(request =>
            {
                if (request == first)
                {
                    firstInside.Set();
                    releaseFirst.Wait();
                }
                return "result";
            }), DaldeZaLogManager.GetLogger(typeof(PosHostTests)), cache, "Test");

            var firstCall = Task.Run(() => handler.Handle(first));
            firstInside.Wait();
            var secondCall = Task.Run(() => handler.Handle(second));
            Thread.Sleep(500);
            releaseFirst.Set();
            Task.WaitAll(firstCall, secondCall);

            Assert.False(cache.TryGet(first, out string _));
        }

        private static CheckinRequest CheckinRequest(Order order) => new CheckinRequest
        {
            AuthData = new AuthData(PosHost.GuestCardTrack, UserSearchScope.Card),
            Order = order,
            ApplicableMarketingCampaignIds = new Guid[0],
        };

        private static Order NewOrder() => new Order(new[]
        {
            new OrderItem { ProductCode = "TEA", ProductName = "Tea", Amount = 2, Sum = 300, SumAfterDiscount = 300, Tags = new string[0] },
        })
        {
            Id = Guid.NewGuid(),
            Number = 1,
            OpenTime = DateTimeOffset.Now,
        };

        public sealed class FailingOnceJob : BaseJob
        {
            public static int Runs;

            public FailingOnceJob()
            {
                RefireCount = 1;
            }

            protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
            {
                if (Interlocked.Increment(ref Runs) == 1)
                    throw new InvalidOperationException("The first run fails.");
            }
        }

        private sealed class OrderRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
        {
            public Guid RequestId { get; set; }

            public Guid OrderId { get; set; }
        }

        private sealed class OrderHandler : IPosApiHandler<OrderRequest, string>
        {
            private readonly Func<OrderRequest, string> handle;

            public OrderHandler(Func<OrderRequest, string> handle)
            {
                this.handle = handle;
            }

            public string Handle(OrderRequest request, params object[] p) => handle(request);
        }
    }
}
