<?xml version="1.0" encoding="utf-8"?>
<!-- The configuration report: the customer and, per module, the instrument, connection and port. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/root">
    <html>
      <body>
        <h2><xsl:value-of select="customerInfo/ragioneSociale" /></h2>
        <p>
          <xsl:value-of select="customerInfo/indirizzo" />&#160;<xsl:value-of select="customerInfo/civico" />,
          <xsl:value-of select="customerInfo/cap" />&#160;<xsl:value-of select="customerInfo/citta" />
          (<xsl:value-of select="customerInfo/provincia" />) <xsl:value-of select="customerInfo/stato" />
        </p>
        <table border="1">
          <tr><th>Module</th><th>Instrument</th><th>Connection</th><th>Port</th></tr>
          <xsl:for-each select="*[product]">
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
