/*
 * Builds a request by passing the RequestUrl and RequestQueryList client settings to SetRequest.
 */
namespace QuavoVo
{
    public class D2rRequestWettkampfListe : D2rRequestBase
    {
        public D2rRequestWettkampfListe()
        {
            SetRequest(BelvaRia.JcContext.ClientConfig("RequestUrl", ""), BelvaRia.JcContext.ClientConfig("RequestQueryList", ""));
        }
    }
}
