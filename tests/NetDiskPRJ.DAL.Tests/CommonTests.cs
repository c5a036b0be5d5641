/*
 * Checks that Start raises onDownLoadProgress exactly 100 times, in order, each time with total
 * 100 and the current step counting from 0 up to 99.
 */
using System.Collections.Generic;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    public class CommonTests
    {
        [Fact]
        public void Start_RaisesDownloadProgressForEachStep()
        {
            var steps = new List<(long total, long current)>();
            var common = new Common();
            common.onDownLoadProgress += (total, current) => steps.Add((total, current));

            common.Start();

            Assert.Equal(100, steps.Count);
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal((100L, (long)i), steps[i]);
            }
        }
    }
}
