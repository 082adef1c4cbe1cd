/*
 * Stand-in for cio.dll, the card issuer's library (S50/M1 reader on a COM port, plus DES3), which
 * can't be had here. Built as libcio.so (see build.sh); Mono finds DllImport("cio.dll") as
 * libcio.so on LD_LIBRARY_PATH.
 *
 * It holds one S50 card: 16 sectors of 4 blocks. A block is kept as the 32-character hex text the
 * callers write and read (WriteCard reads and writes blocks as text); the last block of a sector
 * is its trailer, key A (chars 0-11), access bits (12-19), key B (20-31). A new card has data
 * blocks of '0's, trailers FFFFFFFFFFFF FF078069 FFFFFFFFFFFF, and block 0 of sector 0 (read only)
 * = serial, BCC, '0's. Access bits are not enforced: a sector opened with either key is read and
 * written. The test puts the card in the field with Stub_PutCard(serial, up to 22 hex characters,
 * the length of the remote reader's card ID) and takes it out with Stub_RemoveCard(); putting back
 * the same serial keeps its content, another serial is a new card. A port opened by OnIniCom stays
 * open until CloseCom; a serial read on a port that is not open returns 1.
 *
 * TCS_MakeKey is this stand-in's own key derivation (XOR of the key parameter, the serial and the
 * sector), not the vendor's. DES3_Encryption is real 3DES-ECB through OpenSSL: hex key (its first
 * 24 bytes, or 16 bytes for two-key 3DES), hex in, upper-case hex out; a trailing part shorter
 * than 8 bytes is copied unchanged, so the output is as long as the input.
 *
 * Return codes are the ones the callers' notes give: 0 ok, 1 device not open, 2 bad parameter,
 * 5 reader answer error (used for a failed authentication or an unopened sector), 11 no card,
 * 16 card type not supported.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <openssl/evp.h>

static unsigned opened;             /* bit n: port n was opened by OnIniCom and not closed */
static int present;                 /* a card is in the field */
static char serial[23];
static char blocks[64][33];
static int auth_sector = -1;        /* sector opened by the last authentication */
static char init_key[13] = "FFFFFFFFFFFF";

static int hexval(int c)
{
    return isdigit(c) ? c - '0' : isxdigit(c) ? toupper(c) - 'A' + 10 : -1;
}

/* n hex digits at s into n/2 bytes; -1 if any is not hex */
static int unhex(const char *s, size_t n, unsigned char *out)
{
    for (size_t i = 0; i + 1 < n; i += 2) {
        int h = hexval((unsigned char)s[i]), l = hexval((unsigned char)s[i + 1]);
        if (h < 0 || l < 0) return -1;
        out[i / 2] = (unsigned char)(h * 16 + l);
    }
    return 0;
}

static void blank_card(void)
{
    for (int b = 0; b < 64; b++)
        strcpy(blocks[b], b % 4 == 3 ? "FFFFFFFFFFFFFF078069FFFFFFFFFFFF" : "00000000000000000000000000000000");
    unsigned char uid[11] = {0}, bcc = 0;
    unhex(serial, strlen(serial), uid);
    for (int i = 0; i < 4; i++) bcc ^= uid[i];
    snprintf(blocks[0], 33, "%-8.8s%02X0000000000000000000000", serial, bcc);
}

int Stub_PutCard(const char *serialHex)
{
    size_t n = serialHex ? strlen(serialHex) : 0;
    unsigned char tmp[11];
    if (n == 0 || n > 22 || n % 2 || unhex(serialHex, n, tmp)) return -1;
    if (strcmp(serial, serialHex) != 0) {
        strcpy(serial, serialHex);
        blank_card();
    }
    present = 1;
    auth_sector = -1;
    return 0;
}

void Stub_RemoveCard(void)
{
    present = 0;
    auth_sector = -1;
}

#define OPEN(p) ((p) >= 0 && (p) < 32 && (opened >> (p) & 1))
int OnIniCom(int port) { if (port < 0 || port > 31) return 2; opened |= 1u << port; return 0; }
int CloseCom(int iPort) { if (OPEN(iPort)) opened &= ~(1u << iPort); return 0; }
int RS_SetSingAndBlink(int Sing, int Blink) { return opened ? 0 : 1; }
int RS_Reboot(int port) { auth_sector = -1; return OPEN(port) ? 0 : 1; }

int RS_ReadSerial(int port, int station, char *CardSerial)
{
    CardSerial[0] = 0;
    if (!OPEN(port)) return 1;
    if (!present) return 11;
    strcpy(CardSerial, serial);
    return 0;
}

int RALNONOReadCard(int iPort, int iStation, const char *ptReaderType, char *ptCardID)
{
    ptCardID[0] = 0;
    if (!OPEN(iPort)) return 1;
    if (strcmp(ptReaderType, "A") != 0) return strcmp(ptReaderType, "B") == 0 ? 16 : 2;
    if (!present) return 11;
    strcpy(ptCardID, serial);
    return 0;
}

int RC_CheckRFCode(int port, const char *CardId) { return !OPEN(port) ? 1 : present ? 0 : 11; }

/* key: 12 hex characters; keyType 0 = key A, any other = key B */
int RC_AuthKeyEx(int iPort, int sector, int keyType, int keyLoc, const unsigned char *key)
{
    auth_sector = -1;
    if (!present) return 11;
    if (sector < 0 || sector > 15) return 2;
    const char *trailer = blocks[sector * 4 + 3];
    if (strncasecmp((const char *)key, trailer + (keyType == 0 ? 0 : 20), 12) != 0) return 5;
    auth_sector = sector;
    return 0;
}

/* Block is 0-3 inside the opened sector; 32 characters are written to DataBuff, no terminator */
int RC_ReadBlockEx(int iPort, int Block, unsigned char *DataBuff)
{
    if (!present) return 11;
    if (Block < 0 || Block > 3) return 2;
    if (auth_sector < 0) return 5;
    memcpy(DataBuff, blocks[auth_sector * 4 + Block], 32);
    return 0;
}

/* DataBuff: 32 hex characters (read up to a terminator or 32) */
int RC_WriteBlockEx(int iPort, int Block, const unsigned char *DataBuff)
{
    unsigned char tmp[16];
    size_t n = strnlen((const char *)DataBuff, 32);
    if (!present) return 11;
    if (Block < 0 || Block > 3 || n != 32 || unhex((const char *)DataBuff, 32, tmp)) return 2;
    if (auth_sector < 0 || (auth_sector == 0 && Block == 0)) return 5;
    memcpy(blocks[auth_sector * 4 + Block], DataBuff, 32);
    return 0;
}

/* Key: 12 hex characters from the 8-character serial, the sector and the 12-character key parameter */
int TCS_MakeKey(const unsigned char *uid, int sector, const unsigned char *keypara, unsigned char *Key)
{
    unsigned char u[4] = {0}, p[6] = {0};
    char out[13];
    unhex((const char *)uid, 8, u);
    unhex((const char *)keypara, 12, p);
    for (int i = 0; i < 6; i++)
        sprintf(out + i * 2, "%02X", (unsigned)(p[i] ^ u[i % 4] ^ (unsigned char)(sector * 16 + i)));
    memcpy(Key, out, 12);
    return 0;
}

int RC_InitKey(const char *keyparam)
{
    if (strlen(keyparam) != 12) return 2;
    strcpy(init_key, keyparam);
    return 0;
}

/* authenticates with key B as TCS_MakeKey derives it from the serial and the RC_InitKey parameter */
int RC_AuthKeyDyn(int Port, int Sector, const char *Serial)
{
    unsigned char key[12];
    TCS_MakeKey((const unsigned char *)Serial, Sector, (const unsigned char *)init_key, key);
    return RC_AuthKeyEx(Port, Sector, 1, 0, key);
}

/* Mode 0 encrypts, 1 decrypts */
void DES3_Encryption(const char *key, const char *data_in, char *data_out, int Mode)
{
    unsigned char k[64], buf[4096];
    size_t kn = strlen(key) / 2, n = strlen(data_in), blocks8 = n / 16 * 8;
    int outl = 0;
    data_out[0] = 0;
    if (kn > sizeof k || n / 2 > sizeof buf || (Mode != 0 && Mode != 1) || unhex(key, kn * 2, k) || unhex(data_in, n, buf))
        return;
    const EVP_CIPHER *c = kn >= 24 ? EVP_des_ede3_ecb() : kn >= 16 ? EVP_des_ede_ecb() : NULL;
    EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
    if (c && ctx && EVP_CipherInit_ex(ctx, c, NULL, k, NULL, Mode == 0) && EVP_CIPHER_CTX_set_padding(ctx, 0)
        && EVP_CipherUpdate(ctx, buf, &outl, buf, (int)blocks8) && (size_t)outl == blocks8) {
        for (size_t i = 0; i < blocks8; i++) sprintf(data_out + i * 2, "%02X", buf[i]);
        for (size_t i = blocks8 * 2; i < n; i++) data_out[i] = (char)toupper((unsigned char)data_in[i]);
        data_out[n] = 0;
    }
    EVP_CIPHER_CTX_free(ctx);
}
