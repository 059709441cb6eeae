/*
 * Sets UserId to 10 on construction, accepts any login whose user id and password are both
 * non-empty, and shows a fixed login caption.
 */
namespace QuavoVo
{
    public class D2rUser : BelvaRia.JcUser
    {
        public D2rUser() : base()
        {
            this.UserId = 10;
        }

        protected override bool CredentialCheck(ref string uid, ref string pwd, ref bool externalLogin)
        {
            return uid.Length > 0 && pwd.Length > 0;
        }

        protected override string LoginCaption()
        {
            return "portal.example Admin-Portal Login";
        }
    }
}
