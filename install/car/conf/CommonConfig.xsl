<?xml version="1.0" encoding="utf-8"?>
<!-- The shared configuration: the customer and the operators. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/root">
    <html>
      <body>
        <h2><xsl:value-of select="customerInfo/ragioneSociale" /></h2>
        <p><xsl:value-of select="customerInfo/telefono" />&#160;<xsl:value-of select="customerInfo/email" /></p>
        <ul>
          <xsl:for-each select="users/user"><li><xsl:value-of select="." /></li></xsl:for-each>
        </ul>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
