using System;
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

        /// <summary>
        /// BData frees each statement when it is done: one left to the finalizer is freed on the finalizer's
        /// thread while a request still uses the connection, and breaks it ("Got packets out of order").
        /// </summary>
        [Fact]
        public void EachStatementIsClosedBeforeTheNextRuns()
        {
            using (var data = new BData())
            {
                data.Open();
                data.BeginTransaction();
                for (int i = 0; i < 3; i++)
                {
                    data.ExecuteReader("Select Count(*) From LCodebook Where Company=91");
                    data.Read();
                }
                data.ExecuteReader("Show Session Status Like 'Com_stmt_close'");
                data.Read();
                Assert.Equal("3", Convert.ToString(data.dr.GetValue(1)));
                data.Commit();
            }
        }
    }
}
