<?xml version="1.0" encoding="utf-8"?>
<!-- Printed as a saved test is. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="testdefault.xslt" />
</xsl:stylesheet>
