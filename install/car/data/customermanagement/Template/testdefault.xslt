<?xml version="1.0" encoding="utf-8"?>
<!-- A saved operation: workshop, operator, vehicle, then every record of the document as a table.
     The labels come from the print strings the program hands in through locale-url. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:param name="locale-url" />
  <xsl:param name="stylesheet-url" />
  <xsl:param name="ok-img-path" />
  <xsl:param name="ko-img-path" />
  <xsl:variable name="ids" select="document($locale-url)/root/data" />
  <xsl:template match="/">
    <html>
      <head><link rel="stylesheet" type="text/css" href="{$stylesheet-url}" /></head>
      <body>
        <xsl:if test="//Logo"><img class="logo" src="{//Logo}" /></xsl:if>
        <h2><xsl:value-of select="$ids[@name='IDS_PRINT_WORKSHOP']/value" />: <xsl:value-of select="//Officina/RagioneSociale" /></h2>
        <p><xsl:value-of select="//Officina/Indirizzo" />&#160;<xsl:value-of select="//Officina/Civico" />&#160;<xsl:value-of select="//Officina/Citta" /></p>
        <p><xsl:value-of select="$ids[@name='IDS_PRINT_OPERATOR']/value" />: <xsl:value-of select="//Operatore/Nome" /></p>
        <p><xsl:value-of select="$ids[@name='IDS_PRINT_PLATE']/value" />: <xsl:value-of select="(//Veicolo/Targa | //vehicles/@targa | //data/vehicles/targa)[1]" /></p>
        <xsl:for-each select="/*/*[not(self::Officina or self::Operatore or self::Lingua or self::Logo or self::Veicolo)]">
          <table>
            <tr><th colspan="2"><xsl:value-of select="name()" /></th></tr>
            <xsl:for-each select=".//*[not(*)]">
              <tr><td><xsl:value-of select="name()" /></td><td><xsl:apply-templates select="." /></td></tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="Esito[. = 'OK'] | Result[. = 'OK']"><img src="{$ok-img-path}" alt="{$ids[@name='IDS_PRINT_OK']/value}" /></xsl:template>
  <xsl:template match="Esito[. = 'KO'] | Result[. = 'KO']"><img src="{$ko-img-path}" alt="{$ids[@name='IDS_PRINT_KO']/value}" /></xsl:template>
</xsl:stylesheet>
