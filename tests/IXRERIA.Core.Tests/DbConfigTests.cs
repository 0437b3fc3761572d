/*
 * Checks that DbConfig.GetInstance copies the config.db.src template into data/config.db, returns
 * null when no template exists, and hands one shared instance to callers racing on first use.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXRERIA.Core.ixreria.system.config;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class DbConfigTests
    {
        [Fact]
        public void GetInstanceCopiesTemplateOnceForConcurrentCallers()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string template = Path.Combine(baseDir, "config.db.src");
            string database = Path.Combine(baseDir, "data", "config.db");
            // Deleting the database first makes this run take the copy path.
            if (File.Exists(database)) File.Delete(database);

            File.Move(template, template + ".aside");
            try
            {
                Assert.Null(DbConfig.GetInstance());
            }
            finally
            {
                File.Move(template + ".aside", template);
            }

            // The barrier releases all eight long-running tasks together so their first
            // GetInstance calls overlap.
            var barrier = new Barrier(8);
            var tasks = Enumerable.Range(0, 8).Select(_ => Task.Factory.StartNew(() =>
            {
                barrier.SignalAndWait();
                return DbConfig.GetInstance();
            }, TaskCreationOptions.LongRunning)).ToArray();
            Task.WaitAll(tasks);

            Assert.NotNull(tasks[0].Result);
            // Every task must get the same object, so no second instance is built.
            Assert.All(tasks, t => Assert.Same(tasks[0].Result, t.Result));
            Assert.True(File.Exists(database));
            Assert.NotNull(DbConfig.GetRepositoryUnitOfWork());
        }
    }
}
