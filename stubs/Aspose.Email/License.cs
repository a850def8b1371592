// Part of the small working replacement for Aspose.Email (not the real library): the licence entry point.
// This replacement takes no licence, so SetLicense refuses every one, as the real library does for an
// invalid licence.
using System;
using System.IO;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The license is not valid: this replacement of Aspose.Email accepts no licence.");
        }
    }
}
