/*
 * Tests the policy file upload and delete calls of PolicyAdministrationClient against a StandIn
 * server, then reads that server's PolicyFiles map to check what it kept. Each test builds a
 * client with Client and opens and fills a file with Upload, which calls StartPolicyFileUpload and
 * then sends the bytes block by block. It then calls CompletePolicyFileUpload or DeletePolicyFile.
 * The last test disposes the StandIn before making any call, so it checks the failure value of
 * every client method.
 */
using System.Linq;
using CydaNia.Client.Admin.Communications;
using CydaNia.Data.ClientTypes.Policy;
using MAClient;
using Xunit;

namespace Tests
{
    public class PolicyFileTests
    {
        /// <summary>
        /// Ten bytes do not divide by Upload's block size of four, so the last block is always
        /// shorter than the others.
        /// </summary>
        private static readonly byte[] File = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        private static PolicyAdministrationClient Client(StandIn standIn)
        {
            return new PolicyAdministrationClient(new CydaNia.MAClient(standIn.Url, "administrator", "d", "i", "test", null), new MAClientAdmin.AdminInfo());
        }

        /// <summary>Starts a file of File's size and sends its first 'count' bytes in three blocks.</summary>
        private static int Upload(PolicyAdministrationClient client, int valueIndex, int count)
        {
            int fileIndex = client.StartPolicyFileUpload(1, null, PolicyIndex.POLICY_IION, valueIndex, "policy.bin", File.Length);
            // With count 10 the blocks start at 0, 4 and 8 and carry 4, 4 and 2 bytes. With count
            // 9 they carry 4, 4 and 1. Math.Min stops the last block from reading past count.
            for (int start = 0; start < count; start += 4)
            {
                byte[] block = File.Skip(start).Take(System.Math.Min(4, count - start)).ToArray();
                // Each block is sent with its start offset in the file, and the call must return
                // the same bytes it was given.
                Assert.Equal(block, client.UploadPolicyFileBlock(1, null, fileIndex, start, block));
            }
            return fileIndex;
        }

        [Fact]
        public void UploadsAFileInBlocksAndCompletesItOnlyAtItsSize()
        {
            using (StandIn standIn = new StandIn())
            {
                PolicyAdministrationClient client = Client(standIn);
                int fileIndex = Upload(client, 7, File.Length);
                Assert.True(client.CompletePolicyFileUpload(1, null, fileIndex));
                PolicyServer.PolicyFile held = standIn.Server.PolicyFiles[fileIndex];
                // The server must keep the policy index, value index and file name given at start,
                // next to the bytes.
                Assert.Equal(new object[] { (int)PolicyIndex.POLICY_IION, 7, "policy.bin" }, new object[] { held.PolicyIndex, held.ValueIndex, held.FileName });
                Assert.Equal(File, held.Data.ToArray());

                // This file is declared as ten bytes but only nine are sent, so completing it must
                // fail. It must also get an index of its own.
                int shortIndex = Upload(client, 8, File.Length - 1);
                Assert.NotEqual(fileIndex, shortIndex);
                Assert.False(client.CompletePolicyFileUpload(1, null, shortIndex));
            }
        }

        [Fact]
        public void DeletesAPolicyFileByItsValueIndexOnce()
        {
            using (StandIn standIn = new StandIn())
            {
                PolicyAdministrationClient client = Client(standIn);
                // The second argument is 5 here rather than null. The file is later deleted by
                // value index 7, the same index given to Upload.
                Assert.True(client.CompletePolicyFileUpload(1, 5, Upload(client, 7, File.Length)));
                Assert.True(client.DeletePolicyFile(1, 5, 7));
                Assert.Empty(standIn.Server.PolicyFiles);
                // Nothing is held any more, so a second delete of the same value index returns
                // false.
                Assert.False(client.DeletePolicyFile(1, 5, 7));
            }
        }

        [Fact]
        public void FailsEveryCallWithTheServerStopped()
        {
            PolicyAdministrationClient client;
            // The using block ends before any call is made, so Dispose has already stopped the
            // server when the calls below run.
            using (StandIn standIn = new StandIn())
                client = Client(standIn);
            // Each method has its own failure value: -1 for the start index, null for a block, and
            // false for complete and delete.
            Assert.Equal(-1, client.StartPolicyFileUpload(1, null, PolicyIndex.POLICY_IION, 7, "policy.bin", File.Length));
            Assert.Null(client.UploadPolicyFileBlock(1, null, 1, 0, File));
            Assert.False(client.CompletePolicyFileUpload(1, null, 1));
            Assert.False(client.DeletePolicyFile(1, null, 7));
        }
    }
}
