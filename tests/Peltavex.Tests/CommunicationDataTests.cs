using System.Data;
using Peltavex.Business.Communication;
using Peltavex.ViewModels.Communication;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 6 to 13: the communication data.
    public class CommunicationDataTests
    {
        [Fact]
        public void ProviderIsSavedListedAndReadBack()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationProviderBLL();
                int id = bll.Save(new CommunicationProviderInfo
                {
                    ProviderKey = "Kavenegar",
                    ProviderTitle = "کاوه نگار",
                    ChannelKey = "Sms",
                    MessagesPerMinute = 30,
                    IsActive = true
                }, true, db.ConnectionString);

                Assert.Equal(1, id);
                DataRow row = (DataRow)Assert.Single(bll.GetCommunicationProviders(db.ConnectionString).Rows);
                Assert.Equal("Kavenegar", row["ProviderKey"]);

                CommunicationProviderInfo read = bll.GetCommunicationProvider(id, db.ConnectionString);
                Assert.Equal("کاوه نگار", read.ProviderTitle);
                Assert.Equal(30, read.MessagesPerMinute);
                Assert.True(read.IsActive);
                Assert.Equal(id, bll.GetActiveProvider("Sms", "Kavenegar", db.ConnectionString).IdCommunicationProvider);
            }
        }
    }
}
