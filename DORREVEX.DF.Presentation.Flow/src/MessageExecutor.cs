/*
 * Builds a lookup from short names to the public static methods of ModelInfoCommand whose names
 * end in "Command", then dispatches a named message by invoking the matching method with a tree
 * node and an optional grid view. Unknown names do nothing, and failures are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    class MessageExecutor
    {
        Dictionary<string, MethodInfo> m_messageExecutor;

        public MessageExecutor()
        {
            m_messageExecutor = new Dictionary<string, MethodInfo>();
            LoadMessageCommand();
        }

        private void LoadMessageCommand()
        {
            MethodInfo[] arrExMethong = typeof(ModelInfoCommand).GetMethods(BindingFlags.Static | BindingFlags.Public);
            for (int i = 0; i < arrExMethong.Length; i++)
            {
                MethodInfo mi = arrExMethong[i];
                if (mi.Name.EndsWith("Command") == false)
                {
                    continue;
                }
                if (m_messageExecutor.ContainsKey(mi.Name))
                {
                    continue;
                }
                // Every "Command" is removed from the key, e.g. RefreshCommand is stored as
                // Refresh, which is the name SendMessage must be given.
                m_messageExecutor.Add(mi.Name.Replace("Command", string.Empty), mi);
            }
        }


        public void SendMessage<DFTreeNode>(string messageModelName, DORREVEX.DF.Domain.DFTreeNode node, GridView sender = null)
        {
            if(m_messageExecutor.ContainsKey(messageModelName))
            {
                MethodInfo cmd = m_messageExecutor[messageModelName];
                try
                {
                    // The target is null because the methods are static, and each one must accept
                    // (node, view) in that order.
                    cmd.Invoke(null, new object[] { node, sender });
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex.StackTrace, null);
                }
            }
        }
    }
}
