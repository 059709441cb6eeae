/*
 * Web request for the details of one competition. The constructor builds the request from the
 * configured URL and details query, with the race version appended as a query parameter.
 */
using BelvaRia;

namespace QuavoVo
{
    /// <summary>
    /// Summary description for D2rRequestWettkampfDetails.
    /// </summary>
    public class D2rRequestWettkampfDetails: D2rRequestBase
    {
        private long idWettkampf;
        public D2rRequestWettkampfDetails(long idWettkampf, int version)
        {
            this.idWettkampf = idWettkampf;
            SetRequest(JcContext.ClientConfig("RequestUrl", ""), JcContext.ClientConfig("RequestQueryDetails", "")
                + "&version=" + version.ToString());
        }

        protected override string PostData() 
        {
            string reqData = base.PostData();
            // Adds the competition ID as the item parameter to the base post data.
            reqData += "&item=" + idWettkampf.ToString();
            return reqData;
        }

    }
}
