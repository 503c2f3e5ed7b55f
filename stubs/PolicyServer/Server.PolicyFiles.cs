// Stand-in for the PolicyServer (see Program.cs): policy files, taken block by block.
using System.Collections.Generic;
using System.IO;

namespace PolicyServer
{
    public partial class Server
    {
        /// <summary>Policy files by file index, finished or not.</summary>
        public Dictionary<int, PolicyFile> PolicyFiles = new Dictionary<int, PolicyFile>();

        private int lastFileIndex;

        [Action("policy/startpolicyfileupload")]
        private object StartPolicyFileUpload(Request request)
        {
            PolicyFile file = new PolicyFile
            {
                PolicyIndex = int.Parse(request.Id),
                ValueIndex = int.Parse(request.Query["valueindex"]),
                FileName = request.Query["filename"],
                FileSize = int.Parse(request.Query["filesize"])
            };
            PolicyFiles[++lastFileIndex] = file;
            return lastFileIndex;
        }

        /// <summary>Appends the block and answers it as stored; null for an unknown file.</summary>
        [Action("policy/uploadpolicyfileblock")]
        private object UploadPolicyFileBlock(Request request)
        {
            PolicyFile file;
            if (!PolicyFiles.TryGetValue(int.Parse(request.Query["fileindex"]), out file))
                return null;
            byte[] block = request.BodyAs<byte[]>();
            file.Data.Write(block, 0, block.Length);
            return block;
        }

        [Action("policy/completepolicyfileupload")]
        private object CompletePolicyFileUpload(Request request)
        {
            PolicyFile file;
            return PolicyFiles.TryGetValue(int.Parse(request.Query["fileindex"]), out file) && file.Data.Length == file.FileSize;
        }

        [Action("policy/deletepolicyfile")]
        private object DeletePolicyFile(Request request)
        {
            int valueIndex = int.Parse(request.Query["valueindex"]);
            foreach (KeyValuePair<int, PolicyFile> entry in PolicyFiles)
            {
                if (entry.Value.ValueIndex == valueIndex)
                {
                    PolicyFiles.Remove(entry.Key);
                    return true;
                }
            }
            return false;
        }
    }

    public class PolicyFile
    {
        public int PolicyIndex;
        public int ValueIndex;
        public string FileName;
        public int FileSize;
        public MemoryStream Data = new MemoryStream();
    }
}
