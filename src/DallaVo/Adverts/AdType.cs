/*
 * Lists the three kinds of advert the advert manager can request and show.
 */
namespace DallaVo.Adverts {
    public enum AdType {
        Interstitial,
        OfferWall,
        VideoReward
    }
}
