using System;
using System.IO;
using System.Text.Json;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// The extraction policies (PolicyNode tree: policies, then the names of their extract items), kept as JSON in the program folder.
    /// </summary>
    public partial class Case
    {
        private static string PolicyConfigPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PolicyConfig.json"); }
        }

        public void SavePolicyConfigFile(PolicyNode root)
        {
            File.WriteAllText(PolicyConfigPath, JsonSerializer.Serialize(root));
            WriteLog("Save extraction policies");
        }

        /// <summary>
        /// The policies of the policy file; none before one is saved.
        /// </summary>
        public PolicyNode ReadDefaultPolicyConfigFile()
        {
            return File.Exists(PolicyConfigPath) ? JsonSerializer.Deserialize<PolicyNode>(File.ReadAllText(PolicyConfigPath)) : new PolicyNode { NodeLevel = PolicyNodeLevelEnum.Type1 };
        }
    }
}
