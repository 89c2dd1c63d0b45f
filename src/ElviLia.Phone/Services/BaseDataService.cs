/*
 * Base for data services: each instance uses the one shared data context, and Update submits its
 * pending changes under a static lock.
 */
using ElviLia.Phone.Entity;

namespace ElviLia.Phone.Services
{
    public class BaseDataService:IDataService
    {
        protected ElviLiaDbDataContext db;
        public BaseDataService()
        {
            this.db = ElviLiaDbDataContext.GetDataContext();
        }

        private static object thisLock = new object();
        public void Update()
        {
            // The lock is static, so Update calls from every service instance run one at a time
            // against the shared context.
            lock (thisLock)
            {
                db.SubmitChanges();
            }
        }
    }
}
