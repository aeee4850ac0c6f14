/*
 * Encrypts and decrypts whole files with Rijndael and short strings with TripleDES, both keyed
 * from a password of at most 16 characters. Each public operation first runs a validation routine
 * (ControlliFile or ControlliStringa), which sets the shared status to 0 and throws a
 * CryptException with a numbered RetCode message at the first rule that fails. The transform then
 * runs inside a try that turns any error into another CryptException. File operations can also
 * work in place: when no output name is given, validation renames the input to a .cry file, which
 * becomes the source and is deleted after a successful transform.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Garnetia.Utility
{
    
    public class UtCrypt
    {
        //--Variabili
        private string inputFile = string.Empty;
        private string outputFile = string.Empty;
        private string keyCrypt = string.Empty;
        /// <summary>
        /// Static, so every UtCrypt instance reads and writes the same value, and _ResultStatus
        /// reports whichever file operation or validation ran last in the process. Its values are
        /// keys of RetCode.
        /// </summary>
        private static int resultStatus;

        public string _InputFile
        {
            get { return inputFile; }
            set { inputFile = value; }
        }
        public string _OutputFile
        {
            get { return outputFile; }
            set { outputFile = value; }
        }
        public string _KeyCrypt
        {
            get { return keyCrypt; }
            set { keyCrypt = value; }
        }
        public int _ResultStatus 
        {
            get { return resultStatus; }
        }


        /// <summary>
        /// Codes 7 and 8 end with a colon and a space because the inner exception's message is
        /// appended to them.
        /// </summary>
        Dictionary<int, string> RetCode = new Dictionary<int, string>() {
                                                                            { 0, "Operazione Completata" },
                                                                            { 1, "Il File di Input non Esiste" },
                                                                            { 2, "Il File di Output esiste già" },
                                                                            { 3, "Nome File di Input errato" },
                                                                            { 4, "Nome File di Output errato" },
                                                                            { 5, "Chiave di Crypting errata" },
                                                                            { 6, "Chiave di Crypting superiore a 16 caratteri" },
                                                                            { 7, "Errore in fase di Crypting: " },
                                                                            { 8, "Errore in fase di Decrypting: " },
                                                                            { 9, "Errore di accesso e/o diritti" },
                                                                            { 10, "Stringa nulla" }
                                                                        };

        /// <summary>
        /// Carries only the RetCode text. Callers tell validation failures apart by reading
        /// _ResultStatus, not by the exception type.
        /// </summary>
        public class CryptException : Exception
        {
            public CryptException(string message) :
                base(message)
            { }

        }
        public UtCrypt()
        {

        }

        /// <summary>
        /// Encrypts FileDiInput into FileDiOutput with a key and IV derived from chiave. An empty
        /// output name encrypts the file in place. OverWrite matters only when an output name is
        /// given, where it deletes an existing output instead of raising code 2.
        /// </summary>
        public void EncryptFile(string FileDiInput, string FileDiOutput, string chiave, bool OverWrite)
        {
            bool flgDelSource = false;

            // Trimming comes before validation, so a key of only spaces counts as empty (code 5)
            // and the 16-character limit applies to the trimmed key. A null argument throws
            // NullReferenceException here.
            chiave = chiave.Trim();
            FileDiInput = FileDiInput.Trim();
            FileDiOutput = FileDiOutput.Trim();

            // Must run before the name swap below, because in the empty-output case it has already
            // moved the input to input.cry, the file the swapped names point at.
            ControlliFile(FileDiInput, FileDiOutput, chiave, OverWrite);

            // Example: input 'a.txt' with no output. Validation moved a.txt to a.txt.cry, so the
            // cipher now reads a.txt.cry and writes a new a.txt, and flgDelSource removes
            // a.txt.cry after success.
            if (FileDiOutput == string.Empty)
            {
                //--==Se il File di Output non è specificato allora lo metto uguale
                FileDiOutput = FileDiInput;
                FileDiInput = FileDiInput + ".cry";
                flgDelSource = true;
            }

            FileStream fsInputFile = null, outStreamCript = null;
            try
            {
                // The key's UTF-16 bytes are the salt, so the same key always yields the same Key
                // and IV, which lets DecryptFile rebuild them without reading anything from the
                // file. Each character gives two bytes, and Rfc2898DeriveBytes rejects salts under
                // 8 bytes, so keys shorter than 4 characters fail here with code 7.
                byte[] arr_Chiave = System.Text.Encoding.Unicode.GetBytes(chiave);
                Rfc2898DeriveBytes chiave_crypt = new Rfc2898DeriveBytes(chiave, arr_Chiave);

                RijndaelManaged cryptData = new RijndaelManaged();

                // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so this takes 32
                // bytes for Key and then the next 16 bytes of the same derived stream for IV.
                // Swapping these two lines would change both values.
                cryptData.Key = chiave_crypt.GetBytes(cryptData.KeySize / 8);
                cryptData.IV = chiave_crypt.GetBytes(cryptData.BlockSize / 8);

                ICryptoTransform CryptoTransform = cryptData.CreateEncryptor();

                // The whole input is loaded into one array, so file size is bounded by memory and
                // by the int cast.
                fsInputFile = new FileStream(FileDiInput, FileMode.Open, FileAccess.Read);
                byte[] arr_BytesInput = new byte[(int)fsInputFile.Length];
                fsInputFile.Read(arr_BytesInput, 0, (int)fsInputFile.Length);
                outStreamCript = new FileStream(FileDiOutput, FileMode.Create, FileAccess.Write);
                // FlushFinalBlock adds PKCS7 padding, so the output grows to the next multiple of
                // 16 bytes: 20 bytes in give 32 out, and 32 in give 48.
                CryptoStream encStream = new CryptoStream(outStreamCript, CryptoTransform, CryptoStreamMode.Write);
                encStream.Write(arr_BytesInput, 0, (int)fsInputFile.Length);
                encStream.FlushFinalBlock();
                cryptData.Clear();
                encStream.Close();
                fsInputFile.Close();
                outStreamCript.Close();

                // Reached only after a full write, so a failed encryption leaves the original
                // content in the .cry file.
                if (flgDelSource) { File.Delete(FileDiInput); }
                resultStatus = 0;
            }
            catch (Exception Ex)
            {
                // The raw streams are closed so the files are released before the error is
                // rethrown as code 7 with the underlying message.
                if (fsInputFile != null) fsInputFile.Close();
                if (outStreamCript != null) outStreamCript.Close();
                resultStatus = 7;
                throw new CryptException(RetCode[7] + Ex.Message);
            }




        }

        /// <summary>
        /// Mirrors EncryptFile, with the same trimming, validation, in-place handling and Key/IV
        /// derivation, but uses a decryptor. It therefore recovers only data that EncryptFile wrote
        /// with the same trimmed key. Errors in the transform become code 8.
        /// </summary>
        public void DecryptFile(string FileDiInput, string FileDiOutput, string chiave, bool OverWrite)
        {
            bool flgDelSource = false;

            chiave = chiave.Trim();
            FileDiInput = FileDiInput.Trim();
            FileDiOutput = FileDiOutput.Trim();

            ControlliFile(FileDiInput, FileDiOutput, chiave, OverWrite);

            // In place, the encrypted file was renamed to name.cry by ControlliFile. It is read
            // from there, and the plaintext is written under the original name.
            if (FileDiOutput == string.Empty)
            {
                //--==Se il File di Output non è specificato allora lo metto uguale
                FileDiOutput = FileDiInput;
                FileDiInput = FileDiInput + ".cry";
                flgDelSource = true;
            }


            FileStream fsInputFile = null, outStreamCript = null;
            try
            {
                byte[] arr_Chiave = System.Text.Encoding.Unicode.GetBytes(chiave);
                Rfc2898DeriveBytes chiave_crypt = new Rfc2898DeriveBytes(chiave, arr_Chiave);

                RijndaelManaged cryptData = new RijndaelManaged();

                cryptData.Key = chiave_crypt.GetBytes(cryptData.KeySize / 8);
                cryptData.IV = chiave_crypt.GetBytes(cryptData.BlockSize / 8);

                ICryptoTransform CryptoTransform = cryptData.CreateDecryptor();
                fsInputFile = new FileStream(FileDiInput, FileMode.Open, FileAccess.Read);
                byte[] arr_BytesInput = new byte[(int)fsInputFile.Length];
                fsInputFile.Read(arr_BytesInput, 0, (int)fsInputFile.Length);
                outStreamCript = new FileStream(FileDiOutput, FileMode.Create, FileAccess.Write);
                // Despite the variable name, this stream decrypts. FlushFinalBlock removes the
                // padding, so the output is up to 16 bytes shorter than the input.
                CryptoStream encStream = new CryptoStream(outStreamCript, CryptoTransform, CryptoStreamMode.Write);
                encStream.Write(arr_BytesInput, 0, (int)fsInputFile.Length);
                encStream.FlushFinalBlock();
                cryptData.Clear();
                encStream.Close();
                fsInputFile.Close();
                outStreamCript.Close();

                // Runs only after success, so a failed decryption keeps the encrypted data in the
                // .cry file.
                if (flgDelSource)
                { File.Delete(FileDiInput); }

                resultStatus = 0;

            }
            catch (Exception Ex)
            {
                if (fsInputFile != null) fsInputFile.Close();
                if (outStreamCript != null) outStreamCript.Close();
                resultStatus = 8;
                throw new CryptException(RetCode[8] + Ex.Message);
            }


        }

        /// <summary>
        /// Turns a string into Base64 text: its UTF-8 bytes go through TripleDES with PKCS7 padding
        /// in 8-byte blocks. For example, 5 bytes of text become 8 bytes, which is 12 Base64
        /// characters.
        /// </summary>
        public string EncryptString(string inString, string sKey)
        {

            // Rejects an empty key, a key over 16 characters or an empty input. Nothing is trimmed
            // here, so a key of spaces passes.
            ControlliStringa(inString, sKey);

            string outString = string.Empty;

            try
            {

                TripleDESCryptoServiceProvider objDESCrypto =
                       new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();

                byte[] byteHash, byteBuff;

                // MD5 yields 16 bytes, which TripleDES takes as a two-part key, so any key length
                // up to 16 gives a valid key. Encoding.ASCII maps non-ASCII characters to '?', so
                // keys that differ only in such characters hash the same.
                byteHash = objHashMD5.ComputeHash(
                    Encoding.ASCII.GetBytes(sKey));

                objDESCrypto.Key = byteHash;
                // ECB uses no IV, so the same text and key always give the same output.
                // DecryptString relies on this, since it has no IV to recover.
                objDESCrypto.Mode = CipherMode.ECB;
                byteBuff = Encoding.UTF8.GetBytes(inString);

                outString = Convert.ToBase64String(objDESCrypto.CreateEncryptor().
                    TransformFinalBlock(byteBuff, 0, byteBuff.Length));

                return outString;
            }
            catch (Exception ex)
            {
                throw new CryptException("Errore in Crypting: " + ex.Message);
            }

        }

        /// <summary>
        /// Reverses EncryptString with the same MD5-derived key and ECB mode. Text that is not
        /// valid Base64 makes FromBase64String throw, and that error is wrapped in a
        /// CryptException. IsBase64String can screen the input first.
        /// </summary>
        public string DecryptString(string inString, string sKey)
        {

            ControlliStringa(inString, sKey);

            string outString = string.Empty;
            try
            {

                TripleDESCryptoServiceProvider objDESCrypto =
                       new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();

                byte[] byteHash, byteBuff;

                byteHash = objHashMD5.ComputeHash(Encoding.ASCII.GetBytes(sKey));

                objDESCrypto.Key = byteHash;
                objDESCrypto.Mode = CipherMode.ECB;
                byteBuff = Convert.FromBase64String(inString);

                // UTF-8 must match the encoding used by EncryptString, or non-ASCII text would not
                // round-trip.
                outString = Encoding.UTF8.GetString(objDESCrypto.CreateDecryptor().
                    TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                return outString;

            }
            catch (Exception ex)
            {
                throw new CryptException("Errore in Crypting: " + ex.Message);
            }
        
        }

        /// <summary>
        /// Checks only the shape of the text: after trimming, the length must be a multiple of 4
        /// and the characters must come from the Base64 alphabet, followed by at most three '='.
        /// For example, 'abcd' and 'ab==' pass, 'abc' fails on length and 'ab-d' fails on the
        /// alphabet. A null argument throws at Trim.
        /// </summary>
        public static bool IsBase64String(string base64String){

            base64String = base64String.Trim();
            return (base64String.Length % 4 == 0) && Regex.IsMatch(base64String, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so an empty key together with
        /// a missing file reports code 5. With no output name it renames the input; with an output
        /// name and overwrite set it may delete the existing output. Both happen before any
        /// transform starts.
        /// </summary>
        private void ControlliFile(string inFile, string outFile, string skey, bool overwrite)
        {
            resultStatus = 0;

            if (skey == "")
            {
                resultStatus = 5;
                throw new CryptException(RetCode[5]);
            }
            
            if (skey.Length > 16)
            {
                resultStatus = 6;
                throw new CryptException(RetCode[6]);
            }

            if (inFile == "")
            {
                resultStatus = 3;
                throw new CryptException(RetCode[3]);
            }
            
            if (!File.Exists(inFile))
            {
                resultStatus = 1;
                throw new CryptException(RetCode[1]);
            }
            
            if (outFile == "")
            {
                try
                {
                    // A leftover .cry file would make File.Move throw, so it is deleted first.
                    if (File.Exists(inFile + ".cry"))
                    {
                            File.Delete(inFile + ".cry");
                    }

                    File.Move(inFile, inFile + ".cry");
                }
                catch
                {
                    resultStatus = 9;
                    throw new CryptException(RetCode[9]);
                }
            }
            else 
            {
                // Write access is proven by creating and deleting a randomly named file in the
                // output folder. For a bare file name the folder part is empty, so the probe runs
                // in the current directory.
                string dirPathFileOut = Path.GetDirectoryName(outFile);
                try
                {
                    string outFileTest = Path.Combine(dirPathFileOut, Path.GetRandomFileName());
                    File.Create(outFileTest).Close();
                    File.Delete(outFileTest);
                }
                catch
                {
                    resultStatus = 9;
                    throw new CryptException(RetCode[9]);
                }

                // The old output is deleted here, before the transform, so it is already gone if
                // the transform later fails.
                if (File.Exists(outFile)) 
                {
                    if (overwrite)
                    {  File.Delete(outFile); }
                    else
                    {
                        resultStatus = 2;
                        throw new CryptException(RetCode[2]);
                    }

                }
            
            }
        }

        /// <summary>
        /// Repeats ControlliFile's key checks and adds an empty-input check (code 10). A null key
        /// passes the first test and then throws NullReferenceException on Length.
        /// </summary>
        private void ControlliStringa( string inString, string skey)
        {
            resultStatus = 0;
            if (skey == "")
            {
                resultStatus = 5;
                throw new CryptException(RetCode[5]);
            }

            if (skey.Length > 16)
            {
                resultStatus = 6;
                throw new CryptException(RetCode[6]);
            }

            if (inString == "")
            {
                resultStatus = 10;
                throw new CryptException(RetCode[10]);
            }
        }
       
   }
}
