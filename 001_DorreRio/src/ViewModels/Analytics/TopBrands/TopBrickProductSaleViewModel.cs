/*
 * Loads top-brick sales for the field-force email in the navigation details and expands each row's
 * packed Comments text into one product entry per product. The entries are handed to the base
 * collection grouped by brick name. Each row's text is read as pipe-separated products, and each
 * product as a dollar-separated name, MtdUnit and YtdUnit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.ViewModels.Base;

namespace DorreRio.ViewModels.Analytics
{
    public class TopBrickProductSaleViewModel : CollectionBaseViewModel<GroupableCollection<AnalyticTopBrickProductDto>>
    {
        private readonly IAnalyticTradeOrderService _tradeOrderService;
        private readonly PageNavigationDetails _pageNavigation;
        private readonly ITopBrandCustomerSaleRepository _topBrandCustomerSaleRepository;
        private readonly IMapper _mapper;

        public TopBrickProductSaleViewModel(INavigationService navigationService,
                                            IAnalyticTradeOrderService tradeOrderService,
                                            IMapper mapper,
                                            PageNavigationDetails pageNavigation,
                                            ITopBrandCustomerSaleRepository topBrandCustomerSaleRepository
                                            ) : base(navigationService)
        {
            _mapper = mapper;
            _tradeOrderService = tradeOrderService;
            _pageNavigation = pageNavigation;
            _topBrandCustomerSaleRepository = topBrandCustomerSaleRepository;
            // Marks the items as groups, matching the GroupableCollection list built below.
            IsGroupedCollection = true;
            this.Title = "Brick Product Sale";
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
        }

        private async Task InitializeCollectionAsync()
        {
            // ConfigureAwait(true) keeps InitializeCollection on the captured context.
            var result = await _topBrandCustomerSaleRepository.GetTopBrickSaleAsync(_pageNavigation.FieldForceEmail)
                                                              .ConfigureAwait(true);
            var topBrickProducts = new List<AnalyticTopBrickProductDto>();

            foreach (TopBrickSaleEntity analyticTopBrickProductSale in result)
            {
                // Every row with non-empty Comments is expanded; a row holding a single
                // product with no "|" yields one product.
                if (!string.IsNullOrEmpty(analyticTopBrickProductSale.Comments))
                {
                    // Comments of "Alpha$10$120|Beta$3$40" split into two segments, giving two
                    // products for this brick.
                    var productComments = analyticTopBrickProductSale.Comments.Split("|");
                    foreach (string product in productComments)
                    {
                        var topBrickProduct = new AnalyticTopBrickProductDto();
                        topBrickProduct.BrickName = analyticTopBrickProductSale.BrickName;
                        // Example: the segment "Alpha$10$120" gives ProductName "Alpha", MtdUnit
                        // "10" and YtdUnit "120". A segment with fewer than two "$", such as the
                        // empty one a trailing "|" leaves, makes the [1] or [2] index throw
                        // IndexOutOfRangeException.
                        topBrickProduct.ProductName = product.Split("$")[0];
                        topBrickProduct.MtdUnit = product.Split("$")[1];
                        topBrickProduct.YtdUnit = product.Split("$")[2];
                        topBrickProducts.Add(topBrickProduct);
                    }
                }
            }

            // Grouping on the anonymous key compares BrickName by value. Groups follow the order
            // in which each brick first appears, so rows A, B, A give groups A then B. Bricks
            // whose rows all had empty Comments get no group.
            var groupedCollection = topBrickProducts.GroupBy(r => new { r.BrickName })
                                                    .Select(r =>
                                                                new GroupableCollection<AnalyticTopBrickProductDto>(
                                                                                                                    r.Key
                                                                                                                     .BrickName,
                                                                                                                    "C",
                                                                                                                    r));

            InitializeCollection(groupedCollection);
        }
    }
}
