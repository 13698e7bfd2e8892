/*
 * Chooses which installer seeds the messaging defaults, based on a software type name. The name is
 * trimmed and uppercased, then matched against seven fixed keys. Each match runs one installer and
 * returns. A missing, blank or unknown name falls through to the shared installer alone.
 */
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    //08-01-2026 - زیرمجموعه کاربری نصب قوانین پیشفرض ارتباطی بر اساس نوع نرمافزار
    public class CommunicationDefaultInstaller
    {
        //08-01-2026 - نصب قوانین پیشفرض ارتباطی طبق نوع نرمافزار انتخابی ورود اولیه
        public void Install(string connectionString, string userName, string softName)
        {
            // An empty key matches no branch, so a null or blank softName ends up with the shared
            // installer.
            var key = string.Empty;
            if (!string.IsNullOrWhiteSpace(softName))
            {
                // Trimming and uppercasing make the match ignore case and outer spaces. For
                // example, " carpet " becomes "CARPET" and selects the carpet installer.
                key = softName.Trim().ToUpperInvariant();
            }

            // Only one installer runs per call, because each matching branch returns right after
            // its Install call.
            if (key == "KHOSH")
            {
                var laundry = new LaundryCommunicationInstaller();
                laundry.Install(connectionString, userName);
                return;
            }

            if (key == "CARPET")
            {
                var carpet = new CarpetCommunicationInstaller();
                carpet.Install(connectionString, userName);
                return;
            }

            if (key == "KARVASH")
            {
                var carWash = new CarWashCommunicationInstaller();
                carWash.Install(connectionString, userName);
                return;
            }

            if (key == "ARAYESH")
            {
                var salon = new SalonCommunicationInstaller();
                salon.Install(connectionString, userName);
                return;
            }

            if (key == "RES")
            {
                var restaurant = new RestaurantCommunicationInstaller();
                restaurant.Install(connectionString, userName);
                return;
            }

            if (key == "PAYK")
            {
                var courier = new CourierCommunicationInstaller();
                courier.Install(connectionString, userName);
                return;
            }

            if (key == "KHADAMAT")
            {
                var service = new ServiceCommunicationInstaller();
                service.Install(connectionString, userName);
                return;
            }

            // This is reached when the key matches none of the seven branches, such as "XYZ" or an
            // empty key, and only the shared items are installed.
            var common = new CommonCommunicationInstaller();
            common.Install(connectionString, userName);
        }
    }
}
