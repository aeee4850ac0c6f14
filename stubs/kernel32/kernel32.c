/*
 * Sostituto delle due funzioni INI dell'API Windows (kernel32) che UtIni chiama:
 * GetPrivateProfileString e WritePrivateProfileString. Sotto Mono "kernel32" si
 * risolve in libkernel32.so accanto agli assembly.
 * Sezioni e chiavi si confrontano senza distinguere maiuscole e minuscole, come su Windows.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#define MAXRIGHE 4096
#define MAXRIGA 1024

/* percorso Windows: la barra rovesciata separa le cartelle come '/' */
static const char *percorso(const char *file)
{
    static char p[4096];
    size_t i;
    for (i = 0; file[i] && i < sizeof(p) - 1; i++) p[i] = file[i] == '\\' ? '/' : file[i];
    p[i] = 0;
    return p;
}

static int leggiRighe(const char *file, char righe[][MAXRIGA])
{
    FILE *f = fopen(percorso(file), "r");
    int n = 0;
    if (!f) return 0;
    while (n < MAXRIGHE && fgets(righe[n], MAXRIGA, f)) {
        righe[n][strcspn(righe[n], "\r\n")] = 0;
        n++;
    }
    fclose(f);
    return n;
}

static void trim(char *s)
{
    char *p = s;
    size_t l;
    while (isspace((unsigned char)*p)) p++;
    memmove(s, p, strlen(p) + 1);
    l = strlen(s);
    while (l > 0 && isspace((unsigned char)s[l - 1])) s[--l] = 0;
}

/* nome della sezione se la riga è "[nome]", altrimenti 0 */
static int eSezione(const char *riga, char *nome)
{
    char t[MAXRIGA];
    size_t l;
    strcpy(t, riga);
    trim(t);
    l = strlen(t);
    if (l < 2 || t[0] != '[' || t[l - 1] != ']') return 0;
    t[l - 1] = 0;
    strcpy(nome, t + 1);
    trim(nome);
    return 1;
}

/* chiave e valore se la riga è "chiave=valore", altrimenti 0 */
static int eChiave(const char *riga, char *chiave, char *valore)
{
    const char *uguale = strchr(riga, '=');
    size_t l;
    if (!uguale || riga[0] == ';') return 0;
    l = (size_t)(uguale - riga);
    memcpy(chiave, riga, l);
    chiave[l] = 0;
    trim(chiave);
    strcpy(valore, uguale + 1);
    trim(valore);
    l = strlen(valore);
    if (l >= 2 && (valore[0] == '"' || valore[0] == '\'') && valore[l - 1] == valore[0]) {
        valore[l - 1] = 0;
        memmove(valore, valore + 1, l - 1);
    }
    return 1;
}

int GetPrivateProfileString(const char *sezione, const char *chiave, const char *predefinito,
                            char *ritorno, int dim, const char *file)
{
    static char righe[MAXRIGHE][MAXRIGA];
    char nome[MAXRIGA], k[MAXRIGA], v[MAXRIGA];
    const char *trovato = predefinito ? predefinito : "";
    int n, i, dentro = 0;
    if (dim <= 0) return 0;
    n = (sezione && chiave && file) ? leggiRighe(file, righe) : 0;
    for (i = 0; i < n; i++) {
        if (eSezione(righe[i], nome)) { dentro = strcasecmp(nome, sezione) == 0; continue; }
        if (dentro && eChiave(righe[i], k, v) && strcasecmp(k, chiave) == 0) { trovato = v; break; }
    }
    strncpy(ritorno, trovato, (size_t)dim - 1);
    ritorno[dim - 1] = 0;
    return (int)strlen(ritorno);
}

long WritePrivateProfileString(const char *sezione, const char *chiave, const char *valore, const char *file)
{
    static char righe[MAXRIGHE][MAXRIGA];
    char nome[MAXRIGA], k[MAXRIGA], v[MAXRIGA];
    int n, i, dentro = 0, fatto = 0, fineSezione = -1;
    FILE *f;
    if (!sezione || !file) return 0;
    n = leggiRighe(file, righe);
    f = fopen(percorso(file), "w");
    if (!f) return 0;
    for (i = 0; i < n; i++) {
        if (eSezione(righe[i], nome)) {
            if (dentro && !fatto && chiave && valore) { fprintf(f, "%s=%s\n", chiave, valore); fatto = 1; }
            dentro = strcasecmp(nome, sezione) == 0;
            if (dentro) fineSezione = i;
            if (dentro && !chiave) continue;          /* chiave NULL: si cancella la sezione */
        } else if (dentro) {
            if (!chiave) continue;
            if (eChiave(righe[i], k, v) && strcasecmp(k, chiave) == 0) {
                if (valore && !fatto) fprintf(f, "%s=%s\n", chiave, valore); /* valore NULL: si cancella la chiave */
                fatto = 1;
                continue;
            }
        }
        fprintf(f, "%s\n", righe[i]);
    }
    if (!fatto && chiave && valore) {
        if (fineSezione < 0) fprintf(f, "[%s]\n", sezione);
        fprintf(f, "%s=%s\n", chiave, valore);
    }
    fclose(f);
    return 1;
}
