<?xml version="1.0" encoding="utf-8"?>
<!-- The configuration report: the workshop, the operator and the vehicle the print adds, the
     customer and, per module, the instrument, connection and port. The labels come from the
     print strings the program hands in through locale-url. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:param name="locale-url" />
  <xsl:param name="stylesheet-url" />
  <xsl:variable name="ids" select="document($locale-url)/root/data" />
  <xsl:template match="/root">
    <html>
      <head><link rel="stylesheet" type="text/css" href="{$stylesheet-url}" /></head>
      <body>
        <xsl:if test="Logo"><img class="logo" src="{Logo}" /></xsl:if>
        <h2><xsl:value-of select="$ids[@name='IDS_PRINT_WORKSHOP']/value" />: <xsl:value-of select="Officina/RagioneSociale" /></h2>
        <p><xsl:value-of select="$ids[@name='IDS_PRINT_OPERATOR']/value" />: <xsl:value-of select="Operatore/Nome" /></p>
        <xsl:if test="data/vehicles">
          <p>
            <xsl:value-of select="$ids[@name='IDS_PRINT_PLATE']/value" />: <xsl:value-of select="data/vehicles/targa" />,
            <xsl:value-of select="$ids[@name='IDS_PRINT_MAKE_MODEL']/value" />: <xsl:value-of select="data/vehicles/brand" />&#160;<xsl:value-of select="data/vehicles/model" />
          </p>
        </xsl:if>
        <h3><xsl:value-of select="$ids[@name='IDS_PRINT_CUSTOMER']/value" />: <xsl:value-of select="customerInfo/ragioneSociale" /></h3>
        <p>
          <xsl:value-of select="customerInfo/indirizzo" />&#160;<xsl:value-of select="customerInfo/civico" />,
          <xsl:value-of select="customerInfo/cap" />&#160;<xsl:value-of select="customerInfo/citta" />
          (<xsl:value-of select="customerInfo/provincia" />) <xsl:value-of select="customerInfo/stato" />
        </p>
        <table border="1">
          <tr><th>Module</th><th>Instrument</th><th>Connection</th><th>Port</th></tr>
          <xsl:for-each select="*[comType]">
            <tr>
              <td><xsl:value-of select="name()" /></td>
              <td><xsl:value-of select="product/@id" /></td>
              <td><xsl:value-of select="comType/@id" /></td>
              <td><xsl:value-of select="comType/@com" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
