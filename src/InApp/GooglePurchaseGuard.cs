/*
 * Checks a Base64 RSA signature over purchase JSON. It loads an XML public key, decodes the
 * signature and verifies the UTF-8 bytes with SHA-1.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace InApp
{
    public static class GooglePurchaseGuard
    {
        public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                try
                {
                    rsa.FromXmlString(xmlPublicKey);
                    var signature = Convert.FromBase64String(base64Signature);
                    var sha = new SHA1Managed();
                    var data = Encoding.UTF8.GetBytes(purchaseJson);
                    // The JSON must match the signed text byte for byte, or this returns false.
                    return rsa.VerifyData(data, sha, signature);
                }
                catch (Exception e)
                {
                    // Bad XML, bad Base64 or a null argument is logged here and ends in false.
                    Debug.Log(e);
                }
                return false;
            }
        }
    }
}
