/*
 * Checks DBConnect against a live database server at Setup.Server: opening and closing one
 * connection, listing databases, and the message given on a bad login.
 */
using System;
using Xunit;

namespace SyleLin.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void OpensAndClosesAConnection()
        {
            DBConnect db = new DBConnect();
            Assert.True(db.OpenConnection());
            Assert.Equal(System.Data.ConnectionState.Open, db.connection.State);
            Assert.True(db.CloseConnection());
        }

        [Fact]
        public void GetDatabaseListsTheDatabasesOrNullOnABadLogin()
        {
            Assert.Contains("test_PRIVALIN", DBConnect.GetDatabase(Setup.Server, "privalin", "privalin"));
            // GetDatabase is expected to give null, not throw, when the login fails.
            Assert.Null(DBConnect.GetDatabase(Setup.Server, "privalin", "wrong"));
            // Each call hands its connection back, so more calls than the pool's 100 all work.
            for (int i = 0; i < 101; i++)
                Assert.NotNull(DBConnect.GetDatabase(Setup.Server, "privalin", "privalin"));
        }

        [Fact]
        public void ABadLoginThrowsTheUserMessage()
        {
            // DBInit.Password is static state read by every new DBConnect, so the finally block
            // must restore it or the tests that run afterwards cannot log in.
            DBInit.Password = "wrong";
            try
            {
                Exception e = Assert.Throws<Exception>(() => new DBConnect().OpenConnection());
                Assert.Equal("Cannot connect to server.  Contact administrator", e.Message);
            }
            finally
            {
                DBInit.Password = "privalin";
            }
        }
    }
}
