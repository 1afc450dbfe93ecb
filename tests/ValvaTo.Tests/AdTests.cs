using System.Threading.Tasks;
using ValvaTo.Helper.Utils;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class AdTests
    {
        [Fact]
        public async Task A_slot_of_the_type_asked_gets_a_bid_with_time_stamped_tracking()
        {
            _ = StandIns.Api;

            // As ServiceHttp.GetAd asks: the slot first, then a bid for it.
            var slots = await WebApiHelper.Instance.GetAdvertisingInfo(new ADXSLRequest { data = new ADXSLRequestSlotType { slot_type = "SPLASH" } });
            var slot = Assert.Single(slots!);
            var request = new ADXEvritraRequest();
            // The impression copies the slot's id, type, floor price and size, so the bid answers
            // that slot.
            request.imp.Add(new ImpItem { id = slot.id, slot_id = slot.slotId, slot_type = slot.slotType, bid_floor = slot.bidFloor, w = slot.w, h = slot.h });
            var response = await WebApiHelper.Instance.GetAdFromEvritra(request);

            Assert.Equal(0, response!.errorcode);
            var bid = Assert.Single(Assert.Single(response.seatbid!).bid);
            // The test expects no __TSS__ left in the first tracking URL once ReplaceTSS has run.
            string track = DateTimeUtil.ReplaceTSS(bid.imp_tracks[0]);
            Assert.DoesNotContain("__TSS__", track);
        }
    }
}
