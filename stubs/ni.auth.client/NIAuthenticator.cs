// A plain stand-in for the client of the host's sign-in service, which is not part of this
// project: it signs nobody in, and its requests go out as they are.
using System;
using System.Collections.Generic;
using System.Net;

namespace ni.auth.client
{
    public class NIAuthenticator
    {
        private static readonly NIAuthenticator instance = new NIAuthenticator();

        private NIAuthenticator()
        {
        }

        public static NIAuthenticator Instance
        {
            get { return instance; }
        }

        public event EventHandler<PermissionsChangedEventArgs> PermissionsChanged;

        public WebRequest CreateWebRequest(Uri uri)
        {
            return WebRequest.Create(uri);
        }
    }

    public class PermissionsChangedEventArgs : EventArgs
    {
        public IEnumerable<Permission> Permissions { get; set; }
    }

    public class Permission
    {
        public string Name { get; set; }
    }
}
