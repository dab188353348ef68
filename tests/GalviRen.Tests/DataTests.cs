using GalviRen.Data;
using Xunit;

namespace GalviRen.Tests
{
    public class DataTests
    {
        public DataTests() { TestData.Initialize(); }

        [Fact]
        public void CodebookRowIsInsertedReadUpdatedAndDeletedThroughBData()
        {
            TestData.Execute("Delete From LCodebook Where Company=91");
            var book = new LCodebook();
            book.StructInitialize(91, 702, 800);
            book.F.Name = "唐揚げ ベーコン 'cash' C:\\x\\";
            book.F.N1 = 5;
            using (var data = new BData())
            {
                data.Open();
                data.BeginTransaction();
                Assert.True(book.Insert(data, book.F));
                data.Commit();
            }

            var read = new LCodebook();
            Assert.True(read.Get(91, 702, 800));
            Assert.Equal("唐揚げ ベーコン 'cash' C:\\x\\", read.F.Name);
            Assert.Equal(5, read.F.N1);

            read.F.N1 = 6;
            using (var data = new BData())
            {
                data.Open();
                Assert.True(read.Update(data, read.F));
                var again = new LCodebook();
                Assert.True(again.Get(data, 91, 702, 800));
                Assert.Equal(6, again.F.N1);
                Assert.True(read.Delete(data, read.F, 0));
            }
            Assert.Equal("0", TestData.Scalar("Select Count(*) From LCodebook Where Company=91"));
        }
    }
}
